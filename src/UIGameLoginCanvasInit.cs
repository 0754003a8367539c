/*
 * At scene start, this resets the panel manager and picks the first login screen. If the device is
 * offline it shows a network-error panel, and if the login flag is already set it opens the login
 * menu. Otherwise it shows a loading panel while a coroutine initializes the publisher and the
 * server list. If the server's game version differs from the app's, an update panel opens. If they
 * match, the login URLs are registered, the maintenance notice is fetched, and either the notice
 * opens or the loading animation runs.
 */
using System.Collections;
using UnityEngine;

public class UIGameLoginCanvasInit : MonoBehaviour
{
	private IEnumerator Start()
	{
		UIEventManger.Instance.ResetPanel();
		TapjoyControl tap = TapjoyControl.Instance;
		yield return 0;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIPanelControl component = UIEventManger.Instance["UINetworkError"].GetComponent<UIPanelControl>();
			component.Open(-1);
		}
		else
		{
			if (!UIMenuState.m_islogin)
			{
				UILoginLoadingControl component2 = UIEventManger.Instance["UILoading"].GetComponent<UILoginLoadingControl>();
				component2.Open(-1);
				component2.PlayLoading(UILoginLoadingControl.LoadingState.LoadingWait, true);
				base.StartCoroutine(this.configLoad());
			}
			else
			{
				UILoginMenuControl component3 = UIEventManger.Instance[UIMenuState.m_panel_login].GetComponent<UILoginMenuControl>();
				component3.Open(-1);
			}
		}
		yield break;
	}

	private IEnumerator configLoad()
	{
		UILoginLoadingControl loading = UIEventManger.Instance["UILoading"].GetComponent<UILoginLoadingControl>();
		loading.SetTextId("server_connection_0001");
		// Progress moves from 10 to 20 to 30 as each awaited initialization step finishes.
		loading.SetLoading(10f);
		yield return SyrolorGame.Publisher.Initialize(Application.identifier);
		loading.SetLoading(20f);
		loading.SetTextId("server_connection_0002");
		yield return ServerManager.Initialize();
		SyrolorGame.Server updateServer = default(SyrolorGame.Server);
		ServerManager.GetServer("Update", ref updateServer);
		string gameVersion = null;
		ServerManager.GetGameVersion(ref gameVersion);
		// Any difference in version, newer or older, opens the update panel with the update
		// server's URL and skips all login setup.
		if (gameVersion != Application.version)
		{
			UIUpdateControl updatePanel = UIEventManger.Instance["UIUpdate"].GetComponent<UIUpdateControl>();
			updatePanel.url = updateServer.url;
			updatePanel.Open(-1);
		}
		else
		{
			SyrolorGame.Server server = default(SyrolorGame.Server);
			ServerManager.GetServer("Login", ref server);
			SyrolorGame.Server maintainServer = default(SyrolorGame.Server);
			ServerManager.GetServer("LoginMaintain", ref maintainServer);
			// Clearing first means the two keys added next start from an empty collection each
			// time this coroutine runs.
			UIhttpTools.serverUrl.Clear();
			UIhttpTools.serverUrl.Add("Login", server.url);
			UIhttpTools.serverUrl.Add("LoginMaintain", maintainServer.url);
			WebSocketInstance.url = server.url;
			string key = WebSocketInstance.Instance.myUid;
			loading.SetLoading(30f);
			loading.SetTextId("server_connection_0003");
			yield return UIhttpTools.ServerNotice("LoginMaintain");
			Notice notice;
			// The lookup asks for notice type 3 in the current language. If one exists, it is
			// shown and the loading bar stays at 30.
			if (UIhttpTools.GetServerNotice(3, LocalizationT.Instance.GetLanguageType(), out notice))
			{
				UIGamePublicControl.Instance.NoticeOpen();
				UIGamePublicControl.Instance.SetNoticeData(notice.title, notice.content, true);
			}
			else
			{
				loading.SetTextId("server_connection_0004");
				loading.PlayLoading(UILoginLoadingControl.LoadingState.LoadingRun, false);
			}
		}
		yield break;
	}

	private void Update()
	{
	}
}
