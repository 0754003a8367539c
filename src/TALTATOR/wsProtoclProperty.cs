/*
 * Sends the local player's position and distance. On reply it stores each known character's server
 * position and flags remote characters for a position check.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclProperty : wsProtoclBase
	{
		public wsProtoclProperty(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proProperty data = new proProperty();
			data.Uid = DataCenter.Save().GetUUID();
			// The args must be boxed floats; a boxed double or int throws InvalidCastException.
			data.X = (float)args[0];
			data.Z = (float)args[1];
			data.Dis = (float)args[2];
			byte[] ret = GetByteArray<proProperty>(data, (int)Command.Type.Property);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			if(GameLogic.Instance == null)
			{
				return true;
			}

			proProperty reponese = GetObject<proProperty>(data);
			string uid = reponese.Uid;
			float x = reponese.X;
			float z = reponese.Z;
			if(GameLogic.Instance.allPlayer.ContainsKey(uid))
			{
				Character character = GameLogic.Instance.allPlayer[uid];

				// Y is always 0, because only X and Z are sent.
				character.serverPosition = new Vector3(x, 0, z);
				// The local player, and any character still at the origin, only gets
				// serverPosition stored, without the check flag.
				if(!character.isLocalPlayer && character.GetTransform().position != Vector3.zero){
					character.checkServerPosition = true;
				}
			}
			return true;
		}

	}
}
