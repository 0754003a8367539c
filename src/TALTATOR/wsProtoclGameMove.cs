namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the local player's move or stop; the relay moves the player it names.
	/// </summary>
	public class wsProtoclGameMove : wsProtoclGameAction
	{
		public wsProtoclGameMove() : base(Command.Type.GameMove){
		}

		protected override void Apply(Character character, proGameAction action, Vector3 dir)
		{
			character.SetMove(action.isOn, dir);
		}
	}
}
