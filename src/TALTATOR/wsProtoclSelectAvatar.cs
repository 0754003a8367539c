/*
 * Asks the server to switch avatar, stores the avatar id the reply confirms and refreshes
 * ChangeSkin_Menu.
 */
namespace TALTATOR
{
	using UnityEngine;
	using TALTATOR;

	public class wsProtoclSelectAvatar : wsProtoclBase
	{
		public wsProtoclSelectAvatar(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proSelectAvatar data = new proSelectAvatar();
			// args[0] must be a boxed int.
			data.curAvatar = (int)args[0];
			byte[] ret = GetByteArray<proSelectAvatar>(data, (int)Command.Type.SelectAvatar);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proSelectAvatar reponese = GetObject<proSelectAvatar>(data);
			// CurAvatar comes from the reply, not from the requested value.
			DataCenter.Save().CurAvatar = reponese.curAvatar;
			UIChangeSkinMenuControl _ChangeSkinControl = UIEventManger.Instance["ChangeSkin_Menu"].GetComponent<UIChangeSkinMenuControl>();
			if (_ChangeSkinControl != null){
				_ChangeSkinControl.UpdateData();
			}
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}

	}
}
