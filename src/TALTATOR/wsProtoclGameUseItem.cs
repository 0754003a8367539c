namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the use of an item slot; the relay uses it on the player it names.
	/// </summary>
	public class wsProtoclGameUseItem : wsProtoclBase
	{
		public wsProtoclGameUseItem(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameIndex data = new proGameIndex();
			data.Index = (int)args[0];
			byte[] ret = GetByteArray<proGameIndex>(data, (int)Command.Type.GameUseItem);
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
				character.UseItem(reponese.Index);
			}
			return true;
		}

	}
}
