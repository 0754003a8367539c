namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends an emoji; the relay shows it over the player it names.
	/// </summary>
	public class wsProtoclGameSelectEmoji : wsProtoclBase
	{
		public wsProtoclGameSelectEmoji(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			byte[] ret = GetByteArray<proGameIndex>(data, (int)Command.Type.GameSelectEmoji);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameIndex reponese = GetObject<proGameIndex>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				if(character is Player)
				{
					((Player)character).SelectEmoji(reponese.Index);
				}
			}
			return true;
		}

	}
}
