/*
 * Tells the server the player has spawned. On reply it stores the next spread time and shows the
 * local player's GameStart dialog.
 */
namespace TALTATOR
{
	using UnityEngine;

	//表示玩家刷新成功，可以进入倒计时状态
	public class wsProtoclTellServerToEnterGame : wsProtoclBase
	{
		public wsProtoclTellServerToEnterGame(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proTellServerToEnterGame data = new proTellServerToEnterGame();
			byte[] ret = GetByteArray<proTellServerToEnterGame>(data, (int)Command.Type.TellServerToEnterGame);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				// This uses the same gate as the other battle handlers: it returns false once
				// isGameStart is set and true before.
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proTellServerToEnterGame reponese = GetObject<proTellServerToEnterGame>(data);
			DataCenter.State().survivalNextSpreadTime = reponese.nextSpreadTime;
			//显示提示文字开始游戏
			GameLogic.Instance.player.dialogManager.SetDialogEnable(Defined.DialogType.GameStart);
			return true;
		}
	}
}
