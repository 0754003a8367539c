/*
 * Handles the match start by storing the next scene, mode and safe range. It fills each listed
 * lobby player's spawn position, hp and def, then loads GameLoading and sets isGameStart.
 */
namespace TALTATOR
{
	using UnityEngine;
	using TALTATOR;
	using UnityEngine.SceneManagement;

	public class wsProtoclStart : wsProtoclBase
	{
		public wsProtoclStart(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proStart data = new proStart();
			byte[] ret = GetByteArray<proStart>(data, (int)Command.Type.Start);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proStart reponese = GetObject<proStart>(data);
			UIEventManger.Instance.NextScene = reponese.Scene;
			DataCenter.State ().gameMode = reponese.Mode;
			DataCenter.State().survivalSafeRange = reponese.safeRange;

			for(int i=0, iMax=reponese.playerInfos.Count; i<iMax; i++)
			{
				string uid = reponese.playerInfos[i].Uid;
				// Every uid in playerInfos must already be a lobby player.
				LobbyPlayerData data_t = DataCenter.State().lobbyAllPlayer[uid];
				float x = reponese.playerInfos[i].X;
				float z = reponese.playerInfos[i].Z;
				data_t.position = new Vector3(x, 0, z);
				data_t.hpMax = reponese.playerInfos[i].hpMax;
				data_t.hp = reponese.playerInfos[i].Hp;
				data_t.defMax = reponese.playerInfos[i].defMax;
				data_t.def = reponese.playerInfos[i].Def;
			}

			UIGamePublicControl.Instance.ConcentClose();
			SceneManager.LoadScene("GameLoading");
			// isGameStart is set after the load call, and from then on the battle handlers without
			// a GameLogic return false.
			wsProtocalManager.Instance.isGameStart = true;
			return true;
		}
	}
}
