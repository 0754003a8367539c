/*
 * Sends a bare reconnection request built on proBase; the reply is accepted without being read.
 */
namespace TALTATOR
{
	using UnityEngine;

	//断线重连
	public class wsProtoclReconnection : wsProtoclBase
	{
		public wsProtoclReconnection(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proBase data = new proBase();
			byte[] ret = GetByteArray<proBase>(data, (int)Command.Type.Reconnection);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			return true;
		}
	}
}
