/*
 * Sends a new user name and stores the name the reply returns.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclSetUserName : wsProtoclBase
	{
		public wsProtoclSetUserName(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proSetUserName data = new proSetUserName();
			// Any argument works, since it is sent as its ToString text.
			data.userName = args[0].ToString();
			byte[] ret = GetByteArray<proSetUserName>(data, (int)Command.Type.SetUserName);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proSetUserName reponese = GetObject<proSetUserName>(data);
			DataCenter.Save().userName = reponese.userName;
			var inputName = UIEventManger.Instance["InputNameMenu"].GetComponent<UIInputNameMenuControl>();
			// The main menu name refresh and the notice check run only when the InputNameMenu
			// component exists; Main_Menu's component is then used unchecked.
			if (inputName != null){
				inputName.Close();
				var _mainMenu = UIEventManger.Instance["Main_Menu"].GetComponent<UIMainMenuControl>();
				_mainMenu.SetPlayerName(DataCenter.Save().userName);
				UIAfficeMenu.CheckNotice();
			}
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
