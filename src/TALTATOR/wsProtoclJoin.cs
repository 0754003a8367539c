/*
 * Joins the lobby under the device name. On reply it adds the joining player's uid, name and
 * avatar to DataCenter's lobby, refreshes StartGame_Menu and calls ConcentClose.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclJoin : wsProtoclBase
	{
		public wsProtoclJoin(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proJoin data = new proJoin();
			data.userName = DataCenter.Save().GetDeviceName();
			byte[] ret = GetByteArray<proJoin>(data, (int)Command.Type.Join);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// Whenever a RobotManager exists, the reply is accepted without being applied.
			if(RobotManager.Instance != null){
				return true;
			}

			proJoin reponese = GetObject<proJoin>(data);

			LobbyPlayerData player_data = new LobbyPlayerData();
			player_data.uid = reponese.Uid;
			player_data.userName = reponese.userName;
			// The server's avatar integer is cast straight to Defined.AvatarType.
			player_data.avatarType = (Defined.AvatarType)reponese.curAvatar;
			DataCenter.State().AddLobbyPlayer(player_data);

			UIStartGameMenuControl _StartGameMenu = UIEventManger.Instance["StartGame_Menu"].GetComponent<UIStartGameMenuControl>();
			if (_StartGameMenu != null){
				_StartGameMenu.UpDataPlayer();
			}
			UIGamePublicControl.Instance.ConcentClose();

			return true;
		}
	}
}
