namespace TALTATOR
{
	using UnityEngine;

	/// <summary>
	/// Sends the start or end of a melee; the relay makes the player it names strike that way or stop.
	/// </summary>
	public class wsProtoclGameIsMelee : wsProtoclBase
	{
		public wsProtoclGameIsMelee(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGameAction data = new proGameAction();
			// Arguments: on or off, the direction, whether the face is locked to it.
			data.isOn = (bool)args[0];
			Vector3 dir = (Vector3)args[1];
			data.X = dir.x;
			data.Y = dir.y;
			data.Z = dir.z;
			data.isLock = (bool)args[2];
			byte[] ret = GetByteArray<proGameAction>(data, (int)Command.Type.GameIsMelee);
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
				if(reponese.isOn)
				{
					character.isMelee = true;
					character.FaceDirection = dir;
					character.isLockFaceDirection = reponese.isLock;
					character.m_weaponManager.CurrentUseWeapon = character.m_weaponManager.CurrentMeleeWeapon;
				}
				else
				{
					character.isMelee = false;
					character.isLockFaceDirection = false;
					character.FaceDirection = character.MoveDirection;
				}
			}
			return true;
		}

	}
}
