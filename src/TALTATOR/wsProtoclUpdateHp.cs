/*
 * Sends an hp change, then applies the server's hp to the named character and shows the change
 * over its head.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclUpdateHp : wsProtoclBase
	{
		public wsProtoclUpdateHp(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proUpdateHp data = new proUpdateHp();
			// args[0] must be a boxed int.
			data.Value = (int)args[0];
			byte[] ret = GetByteArray<proUpdateHp>(data, (int)Command.Type.UpdateHp);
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
			int hp = reponese.Hp;
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				character.hp = hp;

				// Positive values show as heals, and zero or negative values show as damage; for
				// example, -15 shows a damage number of -15.
				if(value > 0){
					EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Heal, value, character.effectPointUpHead.position);
				}else{
					EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Damge, value, character.effectPointUpHead.position);
				}
			}
			return true;
		}
	}
}
