namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends mp gained; the relay adds it to the player it names.
	/// </summary>
	public class wsProtoclGameAddMp : wsProtoclBase
	{
		public wsProtoclGameAddMp(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameValue data = new proGameValue();
			data.Value = (int)args[0];
			byte[] ret = GetByteArray<proGameValue>(data, (int)Command.Type.GameAddMp);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameValue reponese = GetObject<proGameValue>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.mp += reponese.Value;
			}
			return true;
		}

	}
}
