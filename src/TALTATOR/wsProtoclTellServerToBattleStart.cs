/*
 * Tells the server the client is in battle. On a reply for a known uid it ends that player's god
 * state.
 */
namespace TALTATOR
{
	using UnityEngine;

	//表示客户端状态改变为“游戏”可以让服务器检测玩家状态
	public class wsProtoclTellServerToBattleStart : wsProtoclBase
	{
		public wsProtoclTellServerToBattleStart(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proTellServerToBattleStart data = new proTellServerToBattleStart();
			byte[] ret = GetByteArray<proTellServerToBattleStart>(data, (int)Command.Type.TellServerToBattleStart);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proTellServerToBattleStart reponese = GetObject<proTellServerToBattleStart>(data);
			string uid = reponese.Uid;
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				// The allPlayer entry must be a Player, because the cast throws
				// InvalidCastException otherwise.
				Player player = (Player)GameLogic.Instance.allPlayer[uid];
				// SetStartGod(false) runs only for players with isGod set.
				if(player.isGod){
					player.SetStartGod(false);
				}
			}

			return true;
		}
	}
}
