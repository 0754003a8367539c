using LitJson;

/// <summary>
/// The app's service settings: the account service (SyrolorIDManager posts its XXTEA-wrapped JSON to
/// server_account_url with server_account_key) and the WeChat app's share settings. The account service's
/// and the WeChat link's addresses come from the settings shipped in Resources (Configs/Server, the
/// servers named "Account" and "WeChatLink"), as IAPServer's does; SyrolorIDManager.SetUrl/SetKey change them.
/// </summary>
public class TAConfig
{
	private static TAConfig instance;

	public static TAConfig Instance {
		get {
			if (instance == null) {
				instance = new TAConfig();
			}
			return instance;
		}
	}

	public string server_account_url = ServerUrl("Account");
	public string server_account_key = "TAConfig.account";
	public WeChat wechat = new WeChat();

	/// <summary>The url of the server so named in Configs/Server; null when there is none.</summary>
	public static string ServerUrl(string name)
	{
		JsonData servers = JsonMapper.ToObject(OMH2FileUtil.LoadResourcesFile("Configs/Server"))["servers"];
		for (int i = 0; i < servers.Count; i++) {
			if ((string)servers[i]["name"] == name) {
				return (string)servers[i]["url"];
			}
		}
		return null;
	}

	/// <summary>The WeChat app's id and what a shared link shows.</summary>
	public class WeChat
	{
		public string WeChatOpenId = "";
		public string WeChatLinkUrl = ServerUrl("WeChatLink");
		public string WeChatTag = "";
		public string WeChatTitle = "";
		public string WeChatDescription = "";
		public string WeChatImgUrl = "";
	}
}
