/*
 * Reports a death with target and killer ids. On reply it stores the server's alive count and
 * shows it against the allPlayer total on the survival HUD.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclPlayerDead : wsProtoclBase
	{
		public wsProtoclPlayerDead(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proPlayerDead data = new proPlayerDead();
			data.targetId = args[0].ToString();
			data.killerId = args[1].ToString();
			byte[] ret = GetByteArray<proPlayerDead>(data, (int)Command.Type.PlayerDead);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// Unlike most battle handlers, this returns false whenever GameLogic is absent,
			// whatever isGameStart holds.
			if(GameLogic.Instance == null)
			{
				return false;
			}

			proPlayerDead reponese = GetObject<proPlayerDead>(data);
			string uid = reponese.Uid;
			int alive = reponese.Alive;
			GameLogic.Instance.alivePlayerCount = alive;
			UISurvivalModeManager.Instance.UpdatePersonInfo(GameLogic.Instance.alivePlayerCount, GameLogic.Instance.allPlayer.Count);
			return true;
		}
	}
}
