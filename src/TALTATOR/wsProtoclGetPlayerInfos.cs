/*
 * Requests the player's wallet and daily limits. Gold is stored as Money and chicken as Crystal,
 * along with the ad cooldown and the daily gold and chicken counts and caps, using the same
 * mapping as the login reply.
 */
namespace TALTATOR
{
	using UnityEngine;

	public class wsProtoclGetPlayerInfos : wsProtoclBase
	{
		public wsProtoclGetPlayerInfos(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proGetPlayerInfos data = new proGetPlayerInfos();
			byte[] ret = GetByteArray<proGetPlayerInfos>(data, (int)Command.Type.GetPlayerInfos);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			proGetPlayerInfos reponese = GetObject<proGetPlayerInfos>(data);
			DataCenter.Save().Money = reponese.Gold;
			DataCenter.Save().Crystal = reponese.Chicken;
			DataCenter.Save().AdTime = reponese.ADAwardCdTime;
			DataCenter.Save().dailyGetGold = reponese.dailyGetGold;
			DataCenter.Save().maxDailyGetGold = reponese.maxDailyGetGold;
			DataCenter.Save().dailyGetChicken = reponese.dailyGetChicken;
			DataCenter.Save().maxDailyGetChicken = reponese.maxDailyGetChicken;
			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}
	}
}
