/*
 * Requests leaving a match. On reply it flags the event list for clearing, sets NextScene to
 * UIGame and loads GameLoading, the same steps the Leave handler takes on the game-over screen.
 */
namespace TALTATOR
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public class wsProtoclLeaveGame : wsProtoclBase
	{
		public wsProtoclLeaveGame(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proLeaveGame data = new proLeaveGame();
			byte[] ret = GetByteArray<proLeaveGame>(data, (int)Command.Type.LeaveGame);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proLeaveGame reponese = GetObject<proLeaveGame>(data);
			wsProtocalManager.Instance.bClearEventList = true;
			string uid = reponese.Uid;
			UIEventManger.Instance.NextScene = "UIGame";
			SceneManager.LoadScene ("GameLoading");

			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
