namespace TALTATOR
{
	using UnityEngine;
	using Syrolor.IAP;

	/// <summary>
	/// Sends a verified purchase's order id; the reply sets the wallet the order paid into, finishes
	/// the order in the store (its receipt is deleted) and closes the connecting overlay.
	/// </summary>
	public class wsProtoclVerifyIAP : wsProtoclBase
	{
		public wsProtoclVerifyIAP(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proVerifyIAP data = new proVerifyIAP();
			data.orderId = args[0].ToString();
			byte[] ret = GetByteArray<proVerifyIAP>(data, (int)Command.Type.VerifyIAP);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proVerifyIAP reponese = GetObject<proVerifyIAP>(data);
			DataCenter.Save().Money = reponese.Gold;
			DataCenter.Save().Crystal = reponese.Chicken;
			IAPMono.Instance.CompleteOrder(IAPSecurity.UnZip(reponese.orderId));
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
