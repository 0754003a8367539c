namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a revival; the relay brings the player it names back with full hp.
	/// </summary>
	public class wsProtoclGameResurge : wsProtoclBase
	{
		public wsProtoclGameResurge(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proBase data = new proBase();
			byte[] ret = GetByteArray<proBase>(data, (int)Command.Type.GameResurge);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proBase reponese = GetObject<proBase>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.hp = character.hpMax;
				if(character is Player)
				{
					((Player)character).Resurgence();
				}
			}
			return true;
		}

	}
}
