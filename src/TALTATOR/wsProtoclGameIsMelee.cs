namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the start or end of a melee; the relay makes the player it names strike that way or stop.
	/// </summary>
	public class wsProtoclGameIsMelee : wsProtoclGameAction
	{
		public wsProtoclGameIsMelee() : base(Command.Type.GameIsMelee){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
			if(action.isOn)
			{
				character.isMelee = true;
				character.FaceDirection = dir;
				character.isLockFaceDirection = action.isLock;
				character.m_weaponManager.CurrentUseWeapon = character.m_weaponManager.CurrentMeleeWeapon;
			}
			else
			{
				character.isMelee = false;
				character.isLockFaceDirection = false;
				character.FaceDirection = character.MoveDirection;
			}
		}
	}
}
