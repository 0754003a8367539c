namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends a single melee strike; the relay makes the player it names strike once.
	/// </summary>
	public class wsProtoclGameIsMeleeOnce : wsProtoclGameAction
	{
		public wsProtoclGameIsMeleeOnce() : base(Command.Type.GameIsMeleeOnce){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
			character.isMeleeOnce = action.isOn;
			character.FaceDirection = dir;
			// The strike lasts half the melee weapon's cooldown, else the hero's hit frequency.
			if(character.m_weaponManager.CurrentMeleeWeapon != null)
				character.keepMeleeOnceTime = character.m_weaponManager.CurrentMeleeWeapon.m_firingCoolDown / 2;
			else
				character.keepMeleeOnceTime = character.hitInfo.frequency;
			character.m_weaponManager.CurrentUseWeapon = character.m_weaponManager.CurrentMeleeWeapon;
		}
	}
}
