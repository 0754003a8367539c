namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a single shot; the relay makes the player it names fire once.
	/// </summary>
	public class wsProtoclGameIsShootOnce : wsProtoclBase
	{
		public wsProtoclGameIsShootOnce(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameAction data = new proGameAction();
			// Arguments: on or off, the direction (the aimed point for an area weapon).
			data.isOn = (bool)args[0];
			Vector3 dir = (Vector3)args[1];
			data.X = dir.x;
			data.Y = dir.y;
			data.Z = dir.z;
			byte[] ret = GetByteArray<proGameAction>(data, (int)Command.Type.GameIsShootOnce);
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
				Weapon weapon = character.m_weaponManager.CurrentRangedWeapon;
				if(weapon != null)
				{
					if(weapon.m_operationType == Defined.WeaponOperationType.AreaFiring)
					{
						character.skillPosition = dir;
					}
					else
					{
						character.FaceDirection = dir;
					}
					character.keepShootOnceTime = weapon.m_firingCoolDown / 2;
					character.isShootOnce = reponese.isOn;
					character.m_weaponManager.CurrentUseWeapon = weapon;
				}
			}
			return true;
		}

	}
}
