namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a single melee strike; the relay makes the player it names strike once.
	/// </summary>
	public class wsProtoclGameIsMeleeOnce : wsProtoclBase
	{
		public wsProtoclGameIsMeleeOnce(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameAction data = new proGameAction();
			// Arguments: on or off, the direction.
			data.isOn = (bool)args[0];
			Vector3 dir = (Vector3)args[1];
			data.X = dir.x;
			data.Y = dir.y;
			data.Z = dir.z;
			byte[] ret = GetByteArray<proGameAction>(data, (int)Command.Type.GameIsMeleeOnce);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameAction reponese = GetObject<proGameAction>(data);
			string uid = reponese.Uid;
			// Actions of players not in the match are ignored.
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];
				Vector3 dir = new Vector3(reponese.X, reponese.Y, reponese.Z);
				character.isMeleeOnce = reponese.isOn;
				character.FaceDirection = dir;
				// The strike lasts half the melee weapon's cooldown, else the hero's hit frequency.
				if(character.m_weaponManager.CurrentMeleeWeapon != null)
					character.keepMeleeOnceTime = character.m_weaponManager.CurrentMeleeWeapon.m_firingCoolDown / 2;
				else
					character.keepMeleeOnceTime = character.hitInfo.frequency;
				character.m_weaponManager.CurrentUseWeapon = character.m_weaponManager.CurrentMeleeWeapon;
			}
			return true;
		}

	}
}
