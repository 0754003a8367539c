/*
 * Sends a heartbeat and, on reply, turns the time since wsProtocalManager's lastBeatTime into a
 * one-way latency in milliseconds.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclHeartBeat : wsProtoclBase
	{
		public wsProtoclHeartBeat(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proHeartbeat data = new proHeartbeat();
			byte[] ret = GetByteArray<proHeartbeat>(data, (int)Command.Type.Heartbeat);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			// It measures only while lastBeatTime is positive, and resetting it to 0 afterwards
			// keeps a repeated reply from being measured twice.
			if(wsProtocalManager.Instance.lastBeatTime > 0)
			{
				float curTime = Time.realtimeSinceStartup;
				// Latency is half the round trip: sent at 10.0 s and answered at 10.2 s gives 0.2
				// × 1000 / 2 = 100 ms.
				DataCenter.State().latency = (int)((curTime - wsProtocalManager.Instance.lastBeatTime)*1000 / 2);
				wsProtocalManager.Instance.lastBeatTime = 0;

				if(ShowLatency.Instance != null){
					ShowLatency.Instance.SetLatency(DataCenter.State().latency);
				}
			}
			
			return true;
		}
	}
}
