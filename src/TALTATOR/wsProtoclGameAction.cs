namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// A player's action in the match (move, aim, melee, shoot): the request carries on or off, a
	/// direction and, where the caller passes it, whether the face is locked to it; the relay drives
	/// the player it names (Apply). Actions of players not in the match are ignored.
	/// </summary>
	public abstract class wsProtoclGameAction : wsProtoclBase
	{
		private Command.Type m_command;

		protected wsProtoclGameAction(Command.Type command){
			m_command = command;
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameAction data = new proGameAction();
			data.isOn = (bool)args[0];
			Vector3 dir = (Vector3)args[1];
			data.X = dir.x;
			data.Y = dir.y;
			data.Z = dir.z;
			data.isLock = args.Length > 2 && (bool)args[2];
			byte[] ret = GetByteArray<proGameAction>(data, (int)m_command);
			return ret;
		}

		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proGameAction reponese = GetObject<proGameAction>(data);
			if(GameLogic.Instance.allPlayer.ContainsKey(reponese.Uid))
			{
				Apply(GameLogic.Instance.allPlayer[reponese.Uid], reponese, new Vector3(reponese.X, reponese.Y, reponese.Z));
			}
			return true;
		}

		protected abstract void Apply(Character character, proGameAction action, Vector3 dir);
	}
}
