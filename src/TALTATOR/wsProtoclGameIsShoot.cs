namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the start or end of shooting; the relay makes the player it names shoot that way or stop.
	/// </summary>
	public class wsProtoclGameIsShoot : wsProtoclGameAction
	{
		public wsProtoclGameIsShoot() : base(Command.Type.GameIsShoot){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
			if(action.isOn)
			{
				character.isLockFaceDirection = action.isLock;
				character.isShoot = true;
				character.FaceDirection = dir;
				character.m_weaponManager.CurrentUseWeapon = character.m_weaponManager.CurrentRangedWeapon;
			}
			else
			{
				character.isShoot = false;
				character.isLockFaceDirection = false;
			}
		}
	}
}
