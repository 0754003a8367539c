namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a pickup (item id, slot); the relay gives the item to the player it names.
	/// </summary>
	public class wsProtoclGameGetItem : wsProtoclBase
	{
		public wsProtoclGameGetItem(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameGetItem data = new proGameGetItem();
			data.itemId = (int)args[0];
			data.Index = (int)args[1];
			byte[] ret = GetByteArray<proGameGetItem>(data, (int)Command.Type.GameGetItem);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameGetItem reponese = GetObject<proGameGetItem>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.GetItem(reponese.itemId, reponese.Index);
			}
			return true;
		}

	}
}
