namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a single shot (the direction, or the aimed point for an area weapon); the relay makes the player it names fire once.
	/// </summary>
	public class wsProtoclGameIsShootOnce : wsProtoclGameAction
	{
		public wsProtoclGameIsShootOnce() : base(Command.Type.GameIsShootOnce){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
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
				character.isShootOnce = action.isOn;
				character.m_weaponManager.CurrentUseWeapon = weapon;
			}
		}
	}
}
