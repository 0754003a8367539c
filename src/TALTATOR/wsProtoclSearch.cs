/*
 * Sends an empty search request; the reply is accepted without being read.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclSearch : wsProtoclBase
	{
		public wsProtoclSearch(){
		}
		
		public override byte[] GetRequest(params object[] args)
		{
			proSearch data = new proSearch();
			byte[] ret = GetByteArray<proSearch>(data, (int)Command.Type.Search);
			return ret;
		}
		
		public override bool SetRespone(byte[] data)
		{
			return true;
		}
	}
}
