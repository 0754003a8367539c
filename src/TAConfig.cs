/// <summary>
/// The app's service settings: the account service (SyrolorIDManager posts its XXTEA-wrapped JSON to
/// server_account_url with server_account_key) and the WeChat app's share settings. Everything points at
/// this machine (the server stand-in); SyrolorIDManager.SetUrl/SetKey change them.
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

	public string server_account_url = "http://127.0.0.1:8890/account";
	public string server_account_key = "TAConfig.account";
	public WeChat wechat = new WeChat();

	/// <summary>The WeChat app's id and what a shared link shows.</summary>
	public class WeChat
	{
		public string WeChatOpenId = "";
		public string WeChatLinkUrl = "http://127.0.0.1:8890/";
		public string WeChatTag = "";
		public string WeChatTitle = "";
		public string WeChatDescription = "";
		public string WeChatImgUrl = "";
	}
}
