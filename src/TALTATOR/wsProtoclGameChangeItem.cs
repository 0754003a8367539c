namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the swap of the two item slots; the relay swaps them on the player it names.
	/// </summary>
	public class wsProtoclGameChangeItem : wsProtoclBase
	{
		public wsProtoclGameChangeItem(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proBase data = new proBase();
			byte[] ret = GetByteArray<proBase>(data, (int)Command.Type.GameChangeItem);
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
				character.ChangeItem();
			}
			return true;
		}

	}
}
