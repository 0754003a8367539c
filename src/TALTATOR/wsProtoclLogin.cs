/*
 * Logs in with the device id, copies the account state from the reply into DataCenter and loads
 * the UIGame scene. The reply also rebuilds the three parallel product lists, which InitIap hands
 * to the IAP library. InitIap then passes any unfinished purchase to OnIAPResultEventHandler and
 * requests store prices, which OnProductInfoLoaded appends in product order.
 */
namespace TALTATOR
{
	using UnityEngine;
	using Syrolor.IAP;
	using UnityEngine.SceneManagement;

	//登录游戏服务器
	public class wsProtoclLogin : wsProtoclBase
	{
		/// <summary>
		/// This flag guards InitIap, so the IAP library is set up once per handler instance.
		/// </summary>
		private bool iapInit = false;
		int serverRecommend;


		public wsProtoclLogin(){
		}

		public override byte[] GetRequest(params object[] args)
		{
			proLogin data = new proLogin();
			data.deviceId = DataCenter.Save().GetDeviceId();
			byte[] ret = GetByteArray<proLogin>(data, (int)Command.Type.Login);
			return ret;
		}
	
		public override bool SetRespone(byte[] data)
		{
			Debug.Log("wsProtoclLogin  SetRespone");
			// When a RobotManager exists, the reply is accepted without being applied.
			if(RobotManager.Instance != null){
				return true;
			}
			proLogin reponese = GetObject<proLogin>(data);
			Debug.Log("ResponseSetUserData");
			DataCenter.Save().SetAvatarInfo(reponese.isHaves);

			DataCenter.Save().userName = reponese.userName;

			DataCenter.Save().Money = reponese.Gold;
			DataCenter.Save().Crystal = reponese.Chicken;
			DataCenter.Save().CurAvatar = reponese.curAvatar;
			DataCenter.Save().AdTime = reponese.ADAwardCdTime;
			DataCenter.Save().AdGold = reponese.ADAwardGold.ToString();
			DataCenter.Save().dailyGetGold = reponese.dailyGetGold;
			DataCenter.Save().maxDailyGetGold = reponese.maxDailyGetGold;
			DataCenter.Save().dailyGetChicken = reponese.dailyGetChicken;
			DataCenter.Save().maxDailyGetChicken = reponese.maxDailyGetChicken;
			DataCenter.Save().dailyCollectAward = reponese.dailyCollectAward;
			DataCenter.State ().broadcastLimitDistanceIngame = reponese.Error;
			// The lists are cleared first so a second login replaces the products instead of
			// appending, and entry i of each list stays the same product.
			DataCenter.State().productIdList.Clear();
			DataCenter.State().productGoldList.Clear();
			DataCenter.State().productPriceList.Clear();
			for (int i = 0; i < reponese.iapInfos.Count; i++) {
				DataCenter.State().productIdList.Add(reponese.iapInfos[i].Id);
				DataCenter.State().productGoldList.Add(reponese.iapInfos[i].Gold.ToString());
				DataCenter.State().productPriceList.Add(reponese.iapInfos[i].Price.ToString());
				Debug.Log ("iap id : " + reponese.iapInfos [i].Id + "iap Price : " + reponese.iapInfos [i].Price + "iap id : " + reponese.iapInfos [i].Gold + "iap id : " + reponese.iapInfos [i].Description);
			}

			Debug.Log("userName:"+DataCenter.Save().userName);
			Debug.Log("Money:"+DataCenter.Save().Money);
			Debug.Log("Crystal:"+DataCenter.Save().Crystal);
			Debug.Log("CurAvatar:"+DataCenter.Save().CurAvatar);

			// InitIap reads productIdList, so it must run after the loop above fills it.
			InitIap();
			SceneManager.LoadScene ("UIGame");

			UIGamePublicControl.Instance.ConcentClose();
			return true;
		}

		void InitIap(){
			if (!iapInit) {
				// The product id list is assigned before Initialize is called.
				IAPConfig.ProductIdList = DataCenter.State ().productIdList;
				IAPClient.Initialize ();
				// An unfinished purchase is handed to the result handler before prices are loaded.
				if (IAPMono.Instance.HasUnfinishedIAP ()) {
					IAPMono.Instance.HandleUnfinishedIAP (OnIAPResultEventHandler); 
				}
				IAPMono.Instance.LoadProductInfo(OnProductInfoLoaded);
				iapInit = true;
			} 
		}

		void OnIAPResultEventHandler(IAPMono.IAPStatus iapStatus, string extraData)
		{
			if (iapStatus == IAPMono.IAPStatus.ReceiptVerifySuccess)
			{
				Debug.Log("ReceiptVerifySuccess: verifyIAP ");
				// The extraData from the IAP library is forwarded unchanged in a VerifyIAP
				// request.
				wsProtocalManager.Instance.SendRequest(Command.Type.VerifyIAP, extraData);

			}
			else if(iapStatus == IAPMono.IAPStatus.IsBuying)
			{
				//do nothing	
			}
			else
			{	//即使IAPStatus.SendReceiptVerifyFailure，正常情况也不用告诉玩家有问题，应为已经发送receipt到服务器，如果有问题，服务端解决
				UIGamePublicControl.Instance.ConcentClose();
			}
		}

		void OnProductInfoLoaded()
		{
			// Price labels are appended in productIdList order, so label i matches product i;
			// productIdMoneyList is not cleared here.
			foreach (var productId in DataCenter.State().productIdList)
			{
				var priceLabel = SyrolorIAP.GetProductPriceLabel(productId);
				DataCenter.State().productIdMoneyList.Add(priceLabel);
			}
		}
		 
	}
}
