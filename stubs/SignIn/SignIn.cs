// Stand-in for the platform sign-in managers that SyrolorAccountManager drives (FacebookManager, QQManager,
// GameCenterManager, GoogleGamesManager, the wrappers of the Facebook, QQ, Game Center and Google Play
// Games SDKs). Plain: each reports the call in the log; Init answers through OnInit; a login answers
// through OnLogin with the player's platform id, or "" (not signed in) unless a test's own call has set
// signedInId. Share, invite and friends only report the call.
using UnityEngine;

public abstract class SignInManager
{
	public delegate void OnInitCallback(string callbackdata);
	public delegate void OnLoginCallback(string callbackdata);

	public event OnInitCallback OnInit;
	public event OnLoginCallback OnLogin;

	/// <summary>The platform id a login answers with; null: not signed in. Only a test's own call sets it.</summary>
	public string signedInId;

	protected abstract string Name { get; }

	protected void DoInit()
	{
		Debug.Log(Name + " Init");
		if (OnInit != null) OnInit(Name + " init finished");
	}

	protected void DoLogin()
	{
		Debug.Log(Name + " Login: " + (string.IsNullOrEmpty(signedInId) ? "not signed in" : signedInId));
		if (OnLogin != null) OnLogin(signedInId ?? string.Empty);
	}

	protected void Report(string call) { Debug.Log(Name + " " + call); }
}

public class FacebookManager : SignInManager
{
	static FacebookManager instance;
	public static FacebookManager GetInstance() { return instance ?? (instance = new FacebookManager()); }
	protected override string Name { get { return "FacebookManager"; } }

	public void Init() { DoInit(); }
	public void CallFBLogin() { DoLogin(); }
	public void GetFriends() { Report("GetFriends"); }
	public void Invite() { Report("Invite"); }
	public void Share() { Report("Share"); }
}

public class QQManager : SignInManager
{
	static QQManager instance;
	public static QQManager GetInstance() { return instance ?? (instance = new QQManager()); }
	protected override string Name { get { return "QQManager"; } }

	public void Init(bool cancallback) { if (cancallback) DoInit(); }
	public void Login() { DoLogin(); }
	public void Logout() { signedInId = null; Report("Logout"); }
	public bool IsQQAPPInstalled() { return false; }
}

public class GameCenterManager : SignInManager
{
	static GameCenterManager instance;
	public static GameCenterManager GetInstance() { return instance ?? (instance = new GameCenterManager()); }
	protected override string Name { get { return "GameCenterManager"; } }

	public void Init() { DoInit(); }
	/// <summary>Starts the Game Center authentication: the login.</summary>
	public void Start() { DoLogin(); }
}

public class GoogleGamesManager : SignInManager
{
	static GoogleGamesManager instance;
	public static GoogleGamesManager GetInstance() { return instance ?? (instance = new GoogleGamesManager()); }
	protected override string Name { get { return "GoogleGamesManager"; } }

	public void Init() { DoInit(); }
	public void Login() { DoLogin(); }
}
