/*
 * Requests the purchasable products and appends each one's id, gold amount and price, as strings,
 * to three DataCenter lists. It then stores the ad reward cooldown and calls ConcentClose.
 */
namespace TALTATOR
{
	using UnityEngine;


	public class wsProtoclGetIAPInfos : wsProtoclBase
	{
		public wsProtoclGetIAPInfos(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGetIAPInfos data = new proGetIAPInfos();
			byte[] ret = GetByteArray<proGetIAPInfos>(data, (int)Command.Type.GetIAPInfos);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proGetIAPInfos reponese = GetObject<proGetIAPInfos>(data);
			// Entry i of the id, gold and price lists describes the same product, because all
			// three lists are appended together; they are not cleared here.
			for(int i=0; i<reponese.Infos.Count; i++){
				DataCenter.State().productIdList.Add(reponese.Infos[i].Id);
				DataCenter.State().productGoldList.Add(reponese.Infos[i].Gold.ToString());
				DataCenter.State().productPriceList.Add(reponese.Infos[i].Price.ToString());
			}
			DataCenter.Save().AdTime = reponese.ADAwardCdTime;

			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
