namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends fire on or off; the relay sets it on the player it names.
	/// </summary>
	public class wsProtoclGameIsFire : wsProtoclBase
	{
		public wsProtoclGameIsFire(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameIsFire data = new proGameIsFire();
			data.isFire = (bool)args[0];
			byte[] ret = GetByteArray<proGameIsFire>(data, (int)Command.Type.GameIsFire);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameIsFire reponese = GetObject<proGameIsFire>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.SetFire(reponese.isFire);
			}
			return true;
		}

	}
}
