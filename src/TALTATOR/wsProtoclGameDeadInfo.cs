namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a death and its killer; the relay ends the hp of the player it names, who then dies.
	/// </summary>
	public class wsProtoclGameDeadInfo : wsProtoclBase
	{
		public wsProtoclGameDeadInfo(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameDeadInfo data = new proGameDeadInfo();
			// The player who sends it is the one who died.
			data.killerId = args[0].ToString();
			byte[] ret = GetByteArray<proGameDeadInfo>(data, (int)Command.Type.GameDeadInfo);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameDeadInfo reponese = GetObject<proGameDeadInfo>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.hp = 0;
			}
			return true;
		}

	}
}
