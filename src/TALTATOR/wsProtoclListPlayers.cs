/*
 * Requests the lobby roster. On reply it stores the room capacity and minimum player count, adds
 * every listed player to the lobby, then swaps the main menu for the start-game menu.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclListPlayers : wsProtoclBase
	{
		public wsProtoclListPlayers(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proListPlayers data = new proListPlayers();
			byte[] ret = GetByteArray<proListPlayers>(data, (int)Command.Type.ListPlayers);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proListPlayers reponese = GetObject<proListPlayers>(data);
			DataCenter.State().playerNumMax = reponese.Max;
			DataCenter.State().atLeastPlayerCount = reponese.atLeastPlayerCount;

			// Each player goes through AddLobbyPlayer with uid, name and the avatar integer cast
			// to Defined.AvatarType.
			for(int i=0, iMax=reponese.allPlayers.Count; i<iMax; i++)
			{
				LobbyPlayerData data_t = new LobbyPlayerData();
				data_t.uid = reponese.allPlayers[i].Uid;
				data_t.userName = reponese.allPlayers[i].userName;
				data_t.avatarType = (Defined.AvatarType)reponese.allPlayers[i].curAvatar;
				DataCenter.State().AddLobbyPlayer(data_t);
			}

			UIMainMenuControl mainMenu = UIEventManger.Instance["Main_Menu"].GetComponent<UIMainMenuControl>();
			// The menu switch happens only when Main_Menu's component exists; StartGame_Menu's
			// component is then used without a check.
			if (mainMenu != null){
				mainMenu.Close();
				UIStartGameMenuControl _StartGameMenu = UIEventManger.Instance["StartGame_Menu"].GetComponent<UIStartGameMenuControl>();
				_StartGameMenu.Open();
				// Init receives the capacity before UpDataPlayer draws the players, and
				// before_panel is then set to Main_Menu.
				_StartGameMenu.Init(DataCenter.State().playerNumMax);
				_StartGameMenu.UpDataPlayer();
				UIEventManger.Instance.before_panel = "Main_Menu";
			}
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
