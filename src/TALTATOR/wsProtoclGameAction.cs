namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// A player's action in the match (move, aim, melee, shoot): the request carries on or off, a
	/// direction and, where the caller passes it, whether the face is locked to it; the relay drives
	/// the player it names (Apply, with the direction).
	/// </summary>
	public abstract class wsProtoclGameAction : wsProtoclGamePlayer<proGameAction>
	{
		protected wsProtoclGameAction(Command.Type command) : base(command, m => m.Uid){
		}

		protected override proGameAction Request(object[] args)
		{
			proGameAction data = new proGameAction();
			data.isOn = (bool)args[0];
			Vector3 dir = (Vector3)args[1];
			data.X = dir.x;
			data.Y = dir.y;
			data.Z = dir.z;
			data.isLock = args.Length > 2 && (bool)args[2];
			return data;
		}

		protected override void Apply(Character character, proGameAction action)
		{
			Apply(character, action, new Vector3(action.X, action.Y, action.Z));
		}

		protected abstract void Apply(Character character, proGameAction action, Vector3 dir);
	}
}
