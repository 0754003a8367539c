/*
 * Sends a def change and applies the server's def to the named character's shieldValue.
 */
namespace TALTATOR
{
	using UnityEngine;

	//刷新Def
	public class wsProtoclUpdateDef : wsProtoclBase
	{
		public wsProtoclUpdateDef(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			// The def request reuses the proUpdateHp message with the UpdateDef command, and
			// args[0] must be a boxed int.
			proUpdateHp data = new proUpdateHp();
			data.Value = (int)args[0];
			byte[] ret = GetByteArray<proUpdateHp>(data, (int)Command.Type.UpdateDef);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proUpdateHp reponese = GetObject<proUpdateHp>(data);
			string uid = reponese.Uid;
			int value = reponese.Value;
			int def = reponese.Def;
			
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				// Only Def from the reply is applied.
				character.shieldValue = def;
			}
			return true;
		}
	}
}
