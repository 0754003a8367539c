namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the start or end of aiming; the relay turns the player it names to the aim.
	/// </summary>
	public class wsProtoclGameIsAiming : wsProtoclGameAction
	{
		public wsProtoclGameIsAiming() : base(Command.Type.GameIsAiming){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
			character.isAiming = action.isOn;
			if(action.isOn && dir != Vector3.zero)
			{
				character.FaceDirection = dir;
				character.isLockFaceDirection = action.isLock;
			}
		}
	}
}
