namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the drop of an item slot; the relay drops it from the player it names.
	/// </summary>
	public class wsProtoclGameDropItem : wsProtoclBase
	{
		public wsProtoclGameDropItem(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			byte[] ret = GetByteArray<proGameIndex>(data, (int)Command.Type.GameDropItem);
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
				character.DropItem(reponese.Index);
			}
			return true;
		}

	}
}
