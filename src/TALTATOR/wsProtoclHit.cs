/*
 * Reports a hit on a target, then applies the server's resulting hp and shield to that character
 * and shows a damage number over its head.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclHit : wsProtoclBase
	{
		public wsProtoclHit(){
		}
		
		/// <summary>
		/// The args are the target id (any object, sent via ToString), then item type and damage as
		/// boxed ints and isShoot as a boxed bool; any other boxed type throws
		/// InvalidCastException.
		/// </summary>
		public override byte[] GetRequest(params object[] args)
		{
			proHit data = new proHit();
			data.targetId = args[0].ToString();
			data.itemType = (int)args[1];
			data.Dmg = (int)args[2];
			data.isShoot = (bool)args[3];
			byte[] ret = GetByteArray<proHit>(data, (int)Command.Type.Hit);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// This uses the same gate as the other battle handlers: it returns false once
			// isGameStart is set and true before.
			if(GameLogic.Instance == null)
			{
				if(wsProtocalManager.Instance.isGameStart){
					return false;
				}
				return true;
			}

			proHit reponese = GetObject<proHit>(data);
			string uid = reponese.targetId;
			int value = reponese.Dmg;
			int hp = reponese.Hp;
			int def = reponese.Def;
			// Replies for uids not in allPlayer are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.hp = hp;
				character.shieldValue = def;
				EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Damge, value, character.effectPointUpHead.position);
			}
			return true;
		}

	}
}
