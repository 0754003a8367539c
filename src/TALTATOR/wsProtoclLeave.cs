/*
 * Requests leaving the lobby and, outside battle, removes the leaving uid from the lobby. On the
 * UIGameOver scene only a local leave matters: it flags the event list for clearing, sets
 * NextScene to UIGame and loads GameLoading. On any other scene the start menu is refreshed, and a
 * local leave closes it and reopens the main menu.
 */
namespace TALTATOR
{
	using UnityEngine;
	using TALTATOR;
	using UnityEngine.SceneManagement;

	public class wsProtoclLeave : wsProtoclBase
	{
		public wsProtoclLeave(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proLeave data = new proLeave();
			byte[] ret = GetByteArray<proLeave>(data, (int)Command.Type.Leave);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// During battle a leave notice is accepted but ignored.
			if(GameLogic.Instance != null)
			{
				return true;
			}

			proLeave reponese = GetObject<proLeave>(data);
			string uid = reponese.Uid;
			// leaveUid stays set in DataCenter after this call and is compared with the local uid
			// below.
			DataCenter.State().leaveUid = uid;
			DataCenter.State().RemoveLobbyPlayer(uid);

			if (SceneManager.GetActiveScene().name == "UIGameOver") {
				if (DataCenter.State ().leaveUid == DataCenter.Save ().uid) {
					wsProtocalManager.Instance.bClearEventList = true;
					UIEventManger.Instance.NextScene = "UIGame";
					SceneManager.LoadScene ("GameLoading");
					// The lobby is emptied after the load call.
					DataCenter.State ().RemoveAllLobbyPlayer ();
				}
			} else {
				UIStartGameMenuControl ui_StartGame_Menu = UIEventManger.Instance ["StartGame_Menu"].GetComponent<UIStartGameMenuControl> ();
				if (ui_StartGame_Menu != null) {
					ui_StartGame_Menu.UpDataPlayer (); //移除玩家信息
				}

				if (DataCenter.State ().leaveUid == DataCenter.Save ().uid) {
					UIStartGameMenuControl _StartGameMenu = UIEventManger.Instance ["StartGame_Menu"].GetComponent<UIStartGameMenuControl> ();
					if (_StartGameMenu != null) {
						_StartGameMenu.Close ();
					}
					UIMainMenuControl _MainMenuUIControl = UIEventManger.Instance ["Main_Menu"].GetComponent<UIMainMenuControl> ();
					if (_MainMenuUIControl != null) {
						_MainMenuUIControl.Open ();
						// Lobby players are emptied here only when the Main_Menu component exists.
						DataCenter.State ().RemoveAllLobbyPlayer ();
					}
				}
			}

			UIGamePublicControl.Instance.ConcentClose();

			return true;
		}
	}
}
