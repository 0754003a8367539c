namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the local player's move or stop; the relay moves the player it names.
	/// </summary>
	public class wsProtoclGameMove : wsProtoclBase
	{
		public wsProtoclGameMove(){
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
			byte[] ret = GetByteArray<proGameAction>(data, (int)Command.Type.GameMove);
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
				character.SetMove(reponese.isOn, dir);
			}
			return true;
		}

	}
}
