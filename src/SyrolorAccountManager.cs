using UnityEngine;
using System;
using SyrolorGame.JSON;
/// <summary>
/// Syrolor account manager.
/// </summary>
public class SyrolorAccountManager
{ 
	private static object _lock = new object();
	public delegate void OnBindCallback(string callback);
	public delegate void OnCheckTIDCallback(bool isvalid);
	public delegate void OnInitCallback(string callback);
	public delegate void OnLoginCallback(string callback);
	public delegate void OnShareCallback(string callback);
	public delegate void OnShortTIDCallback(string callback);
	/// <summary>
	/// Raises the init event.
	/// </summary>
	public event OnInitCallback OnInit;
	/// <summary>
	/// Raises the login event.
	/// </summary>
	public event OnLoginCallback OnLogin;
	/// <summary>
	/// Raises the share event.
	/// </summary>
	public event OnShareCallback OnShare;
	/// <summary>
	/// Raises the sh or ttid event.
	/// </summary>
	public event OnShortTIDCallback OnShortTID;
	
	/// <summary>
	/// Raises the bind event.
	/// </summary>
	public event OnBindCallback OnBind;
	
	/// <summary>
	/// Raises the check T ID event.
	/// </summary>
	public event OnCheckTIDCallback OnCheckTID;
	
	/// <summary>
	/// The PLATFORM.
	/// </summary>
	public enum PLATFORM
	{
		/// <summary>
		/// The null.
		/// </summary>
		NULL,
		/// <summary>
		/// The facebook.
		/// </summary>
		FACEBOOK,
		/// <summary>
		/// The Q q.
		/// </summary>
		QQ,
		/// <summary>
		/// The wechat.
		/// </summary>
		WECHAT,
		/// <summary>
		/// The guest.
		/// </summary>
		GUEST,
		/// <summary>
		/// The gamecenter.
		/// </summary>
		GAMECENTER,
		/// <summary>
		/// The google.
		/// </summary>
		GOOGLEPLUS,
		/// <summary>
		/// The email.
		/// </summary>
		EMAIL
	}
	
	
	//单例对象
	private static SyrolorAccountManager instance;
	/// <summary>
	/// The syrolorid.
	/// </summary>
	private SyrolorIDManager syrolorid;
	
	//获取SyrolorAccountManager单例
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static SyrolorAccountManager GetInstance()
	{
		if (instance == null)
		{
			lock (_lock)
			{	
				if (instance == null)
				{
					instance = new SyrolorAccountManager();
				}
			}
		}	
		return instance;
	}
	
	//构造函数 实例化SyrolorIDManager
	/// <summary>
	/// Initializes a new instance of the <see cref="SyrolorAccountManager"/> class.
	/// </summary>
	private SyrolorAccountManager()
	{
		plugininit();
	}

	/// <summary>
	/// Plugininit this instance.
	/// </summary>
	private void plugininit()
	{	
		if (syrolorid == null)
		{
			GameObject syroloridObject = new GameObject ("SyrolorIDManager");
			syrolorid = syroloridObject.AddComponent<SyrolorIDManager> ();
			syrolorid.OnCreateTID += Syrolorid_OnCreateTID;	
			syrolorid.OnBindTID += Syrolorid_OnBindTID;
			syrolorid.OnGetTIDInfo += Syrolorid_OnGetTIDInfo;
			syrolorid.OnShortTID += Syrolorid_OnShortTID;
			syrolorid.OnCheckTID += Syrolorid_OnCheckTID;
		}
		
		accountplatform = PLATFORM.GUEST;
	}
	
	/// <summary>
	/// The accountplatform.
	/// </summary>
	public PLATFORM accountplatform = PLATFORM.FACEBOOK;
	
	/// <summary>
	/// Sets the platform.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void SetPlatform (PLATFORM platform)
	{
		accountplatform = platform;
	}
	
	//平台各种管理类
	/// <summary>
	/// The facebook.
	/// </summary>
	private FacebookManager facebook;
	/// <summary>
	/// The gamecenter.
	/// </summary>
	private GameCenterManager gamecenter;
	/// <summary>
	/// The googlegames.
	/// </summary>
	private GoogleGamesManager googlegames;
	/// <summary>
	/// The wechat.
	/// </summary>
	private WeChatManager wechat;
	/// <summary>
	/// The qq.
	/// </summary>
	private QQManager qq ;

	/// <summary>
	/// Init the specified platform.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void Init (PLATFORM platform)
	{
		ClearLastPlatformCallback();
		accountplatform = platform;
		logcat="SyrolorAccount Init platform "+((int)platform);
		if (platform == PLATFORM.FACEBOOK) {
			//Init FB
			facebook = FacebookManager.GetInstance ();
			facebook.OnInit += OnManagerInitCallback;
			facebook.OnLogin += OnManagerLoginCallback;
		}
		
		if (platform == PLATFORM.QQ) {
			//Init QQ
			qq = QQManager.GetInstance ();
			qq.OnInit += OnManagerInitCallback;
			qq.OnLogin += OnManagerLoginCallback;
		}
		
		if (platform == PLATFORM.WECHAT) {
			//Init Wechat
			wechat = WeChatManager.GetInstance ();
			wechat.OnInit += OnManagerInitCallback;
			wechat.OnLogin += OnManagerLoginCallback;
		}

		if (platform == PLATFORM.GAMECENTER) {
			//Init gamecenter
			gamecenter = GameCenterManager.GetInstance ();
			gamecenter.OnInit += OnManagerInitCallback;
			gamecenter.OnLogin += OnManagerLoginCallback;
		}

		if (platform == PLATFORM.GUEST) {
			OnManagerInitCallback("guset init finished");
		}
		
		if (platform == PLATFORM.GOOGLEPLUS) {
			//Init googlegames
			googlegames = GoogleGamesManager.GetInstance ();
			googlegames.OnInit += OnManagerInitCallback;
			googlegames.OnLogin += OnManagerLoginCallback;
		}
		
		if (platform == PLATFORM.EMAIL) {
			OnManagerInitCallback("Email init finished");
		}
		
		InitAppPlatform(platform);
	}
	
	//执行平台初始化
	private void InitAppPlatform (PLATFORM platform)
	{
		switch (platform) {
		case PLATFORM.FACEBOOK:
			if(facebook==null)
			{
				return;
			}	
			facebook.Init ();
			break;
		case PLATFORM.GAMECENTER:
			if(gamecenter==null)
			{
				return;
			}
			gamecenter.Init ();
			break;
		case PLATFORM.WECHAT:
			if(wechat==null)
			{
				return;
			}
			wechat.Init (true);
			break;
		case PLATFORM.QQ:
			if(qq==null)
			{
				return;
			}
			qq.Init (true);
			break;
		case PLATFORM.GUEST:

			break;
		case PLATFORM.GOOGLEPLUS:
			if(googlegames==null)
			{
				return;
			}
			googlegames.Init ();
			break;
		default:
			initkey = false;
			break;

		}
		
	}

	private void ClearLastPlatformCallback()
	{
		if (facebook != null) {
			facebook.OnInit -= OnManagerInitCallback;
			facebook.OnLogin -= OnManagerLoginCallback;
		}
		
		if (qq != null) {
			qq.OnInit -= OnManagerInitCallback;
			qq.OnLogin -= OnManagerLoginCallback;
		}
		
		if (wechat != null) {
			wechat.OnInit -= OnManagerInitCallback;
			wechat.OnLogin -= OnManagerLoginCallback;
		}
		
		if (gamecenter != null) {
			gamecenter.OnInit -= OnManagerInitCallback;
			gamecenter.OnLogin -= OnManagerLoginCallback;
		}
		
		if (googlegames != null) {
			googlegames.OnInit -= OnManagerInitCallback;
			googlegames.OnLogin -= OnManagerLoginCallback;
		}
	}

	/// <summary>
	/// Login the specified platform, platformid, password and gameid.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformid">Platformid.</param>
	/// <param name="password">Password.</param>
	/// <param name="gameid">Gameid.</param>
	public void Login (PLATFORM platform, string platformid="", string password="", string gameid="")
	{
		logMgr.Log("SyrolorAccountManager Login");
		//执行平台登陆功能
		switch (platform) {
		case PLATFORM.FACEBOOK:
			facebook.CallFBLogin();
			break;
		case PLATFORM.GAMECENTER:
			gamecenter.Start ();
			break;
		case PLATFORM.WECHAT:
			if(bindkey){
				//由于微信id与openid对应，切换账号时为防止进行绑定，所以要把上个账号的微信退出
				wechat.Logout();
			}
			wechat.Login ();
			break;
		case PLATFORM.QQ:
			if(bindkey){
				//由于qq id与openid对应，切换账号时为防止进行绑定，所以要把上个账号的微信退出
				qq.Logout();
			}
			qq.Login ();
			break;
		case PLATFORM.GOOGLEPLUS:
			googlegames.Login ();
			break;
		case PLATFORM.GUEST:
			if(!string.IsNullOrEmpty(platformid))
			{
				platformId=platformid;
			}
			else
			{
				platformId=SystemInfo.deviceUniqueIdentifier;
			}	
			OnManagerLoginCallback(platformId);
			break;
		case PLATFORM.EMAIL:
			platformId=platformid;
			syrolorid.GetTIDInfo(GetPlatform(),platformid,password,gameid);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Logout the specified platform.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void Logout(PLATFORM platform){
		syrolorid.SavePlatform (string.Empty);
		TID = null;
		TOKEN = null;
	}
	//绑定

	/// <summary>
	/// The bindkey.
	/// </summary>
	bool bindkey;

	/// <summary>
	/// Bind the specified platform, platformid, password and gameid.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformid">Platformid.</param>
	/// <param name="password">Password.</param>
	/// <param name="gameid">Gameid.</param>
	public void Bind(PLATFORM platform,string platformid="", string password="", string gameid="")
	{
		bindkey = true;
		Init (platform);
		if (platform == PLATFORM.GUEST && !String.IsNullOrEmpty (platformid)) {
			Login (platform, platformid,string.Empty,string.Empty);
		}else if (platform == PLATFORM.EMAIL) {
			Login (platform, platformid,password,gameid);
		}else
		{
			Login (platform,string.Empty,string.Empty,string.Empty);
		}
	}

	//获取上一次登录平台
	public string GetLastPlatform ()
	{
		return syrolorid.GetPlatform ();
	}

	/// <summary>
	/// Determines whether this instance is WX AP P installed.
	/// </summary>
	/// <returns><c>true</c> if this instance is WX AP P installed; otherwise, <c>false</c>.</returns>
	public bool IsWXAPPInstalled ()
	{
		return true;
	}
	/// <summary>
	/// Determines whether this instance is Q Q AP P installed.
	/// </summary>
	/// <returns><c>true</c> if this instance is Q Q AP P installed; otherwise, <c>false</c>.</returns>
	public bool IsQQAPPInstalled ()
	{
		qq = QQManager.GetInstance ();
		qq.Init (false);
		return qq.IsQQAPPInstalled ();
	}

	bool initkey;
	bool loginkey;
	bool shorttidkey;
	bool sharekey;
	//校验TOKEN
	/// <summary>
	/// Checks the T ID.
	/// </summary>
	/// <param name="tid">Tid.</param>
	/// <param name="tokenStr">Token string.</param>
	public void CheckTID(string tid,string tokenStr){
		syrolorid.CheckTID (tid, tokenStr);
	}

	//TID回调
	/// <summary>
	/// Syrolor the id_ O n get T ID info.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void Syrolorid_OnGetTIDInfo (string callback)
	{
		if (string.IsNullOrEmpty (callback)) {
			OnGameLoginCallback ("error", "网络错误",string.Empty);
			return;
		}
		
		logMgr.Log("Syrolorid_OnGetTIDInfo");
		
		JSONObject json = JSONObject.Parse (callback);
		if (!json.GetNumber("error").Equals(double.NaN)) {
			int errocode = System.Convert.ToInt32(json.GetNumber("error"));
			if(errocode == 103){
				OnGameLoginCallback ("error", "参数错误，请检查platform和platformId参数是否为空",string.Empty);
			}else if(errocode == 105){
				if(bindkey&&(!string.IsNullOrEmpty(TID))){
					syrolorid.BindTID(GetPlatform(),platformId,TID);
					bindkey = false;
				}else{
					syrolorid.CreateTID(GetPlatform(),platformId);
				}
			}else if(errocode == 106){
				OnGameLoginCallback ("error", "email帐号错误",string.Empty);
			}else if(errocode == 107){
				OnGameLoginCallback ("error", "email密码错误",string.Empty);
			}
		}else {
			string tid = json.GetString("tid");
			string tokenStr = json.GetString("validToken");
			if(!string.IsNullOrEmpty(tid)){
				if(bindkey&&!tid.Equals(TID)){
					OnGameBindCallback("error","该平台id已经绑定过tid",104);
					bindkey = false;
				}else{
					TID = tid;
					TOKEN = tokenStr;
					if(bindkey){
						OnGameBindCallback("tid",TID,0);
						bindkey = false;	
					}else{
						OnGameLoginCallback ("tid", TID, TOKEN);
						syrolorid.SavePlatform (GetPlatform ());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Syrolor the id_ O n bind T ID.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void Syrolorid_OnBindTID (string callback)
	{
		if (string.IsNullOrEmpty (callback)) {
			OnGameBindCallback ("error", "网络错误",101);
			return;
		}
		JSONObject json = JSONObject.Parse (callback);
		if (!json.GetNumber("error").Equals(double.NaN)) {
			int errocode = System.Convert.ToInt32(json.GetNumber("error"));
			if(errocode == 103){
				OnGameBindCallback("error", "参数错误，请检查platform和platformId参数是否为空",errocode);
			}else if(errocode == 104){
				OnGameBindCallback("error", "该平台id已经绑定过tid",errocode);
			}else if(errocode == 105){
				OnGameBindCallback("error", "tid不存在",errocode);
			}
		}else{
			syrolorid.GetTIDInfo(GetPlatform(),platformId,string.Empty,string.Empty);					
		}
	}
	
	/// <summary>
	/// Syrolor the id_ O n create T ID.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void Syrolorid_OnCreateTID (string callback)
	{
		if (string.IsNullOrEmpty (callback)) {
			OnGameLoginCallback ("error", "网络错误",string.Empty);
			return;
		}
		JSONObject json = JSONObject.Parse (callback);
		string tid = json.GetString("tid");
		if(tid.Equals(string.Empty)){
			int errocode = System.Convert.ToInt32(json.GetNumber("error"));
			if(errocode == 103){
				OnGameLoginCallback("error", "参数错误，请检查platform和platformId参数是否为空",string.Empty);
			}else if(errocode == 104){
				OnGameLoginCallback("error", "该平台id已经绑定过tid",string.Empty);
			}
		}else{
			TID = tid;
			syrolorid.GetTIDInfo(GetPlatform(),platformId,string.Empty,string.Empty);
		}
	}
	
	/// <summary>
	/// Syrolor the id_ O n sh or ttid.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void Syrolorid_OnShortTID(string callback)
	{
		if (string.IsNullOrEmpty (callback)) {
			OnGameShortTIDCallback ("error", "网络错误");
			return;
		}
		logMgr.Log("Syrolorid_OnShortTID:"+callback);
		
		JSONObject json = JSONObject.Parse (callback);
		if (!json.GetNumber("error").Equals(double.NaN)) {
			int errocode = System.Convert.ToInt32(json.GetNumber("error"));
			if(errocode == 105){
				OnGameShortTIDCallback("error","id不存在");
			}
		}else {
			int tid = System.Convert.ToInt32(json.GetNumber("intId"));
			OnGameShortTIDCallback("intId",string.Empty+tid);
		}
	}

	/// <summary>
	/// Syrolor the id_ O n check T ID.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void Syrolorid_OnCheckTID(string callback)
	{
		if(string.IsNullOrEmpty(callback)){
			OnGameCheckTIDCallback(0);
			return;
		}
		JSONObject json = JSONObject.Parse (callback);
		int valid = System.Convert.ToInt32(json.GetNumber("valid"));
		OnGameCheckTIDCallback (valid);
	}
	
	/// <summary>
	/// Ons the game login callback.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="data">Data.</param>
	/// <param name="token">Token.</param>
	private void OnGameLoginCallback (string state, string data, string token = "")
	{
		loginkey = false;
		bindkey = false;
		JSONObject json = new JSONObject ();

		if (state == "error") {
			json.Add ("error", data);
			json.Add ("tid", string.Empty);
			json.Add ("validToken", string.Empty);
		} else if (state == "tid") {
			json.Add ("error", string.Empty);
			json.Add ("tid", data);
			json.Add ("validToken", token);
		}

		OnLogin (json.ToString ());
	}
	
	//初始化回调
	/// <summary>
	/// Ons the game init callback.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="data">Data.</param>
	private void OnGameInitCallback (string state, string data)
	{

		if (bindkey) {
			return;
		}
		JSONObject json = new JSONObject ();
		if (state == "error") {
			json.Add ("error", data);			
			json.Add ("tid", string.Empty);
		} else if (state == "tid") {
			json.Add ("error", string.Empty);
			json.Add ("tid", data);
		}
		
		OnInit (json.ToString ());
	}
	
	/// <summary>
	/// Ons the game sh or ttid callback.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="data">Data.</param>
	private void OnGameShortTIDCallback (string state, string data)
	{ 
		JSONObject json = new JSONObject ();
		if (state == "error") {
			json.Add ("error", data);			
			json.Add ("intId", string.Empty);
		} else if (state == "intId") {
			json.Add ("error", string.Empty);
			json.Add ("intId", data);
		}
		logMgr.Log (json.ToString());
		OnShortTID (json.ToString ());
	}
	
	/// <summary>
	/// Ons the game bind callback.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="data">Data.</param>
	/// <param name="errorcode">Errorcode.</param>
	private void OnGameBindCallback (string state, string data,int errorcode = 0)
	{ 
		JSONObject json = new JSONObject ();
		if (state == "error") {
			json.Add ("error", data);	
			json.Add ("errorcode", errorcode);
			json.Add ("intId", string.Empty);
		} else if (state == "intId") {
			json.Add ("error", string.Empty);
			json.Add ("errorcode", errorcode);
			json.Add ("intId", data);
		} else if (state == "tid") {
			json.Add ("error", string.Empty);
			json.Add ("errorcode", errorcode);
			json.Add ("tid", data);
		}
		logMgr.Log (json.ToString());
		OnBind (json.ToString ());
	}
	
	/// <summary>
	/// Ons the game check T ID callback.
	/// </summary>
	/// <param name="valid">Valid flag, 1 when the token is valid.</param>
	private void OnGameCheckTIDCallback(int valid)
	{
		if (valid==1) {
			OnCheckTID(true);
		}else{
			OnCheckTID(false);
		}                                                                           
	}
	
	//shortUID
	/// <summary>
	/// Uses the short TI.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void UseShortTID(bool value){
		syrolorid.UseShortTID (value);
	}

	/// <summary>
	/// Gets the short TI.
	/// </summary>
	/// <param name="tid">Tid.</param>
	public void GetShortTID(string tid)
	{
		syrolorid.GetShortTID (tid);
	}
	
	//平台操作函数
	/// <summary>
	/// Gets the in game friend list.
	/// </summary>
	/// <returns>The in game friend list.</returns>
	/// <param name="platform">Platform.</param>
	public string GetInGameFriendList(PLATFORM platform)
	{
		if (platform == PLATFORM.FACEBOOK) {
			facebook.GetFriends();
		}
		return null;
	}
	
	/// <summary>
	/// Invites the friends.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void InvitebleFriends(PLATFORM platform)
	{
		if (platform == PLATFORM.FACEBOOK) {		
			facebook.Invite();
		}
		
		if (platform == PLATFORM.GAMECENTER) {
			gamecenter = GameCenterManager.GetInstance ();
		}
	}
	
	/// <summary>
	/// Share the specified platform.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void Share (PLATFORM platform)
	{
		if (platform == PLATFORM.FACEBOOK) {
			facebook.Share ();
		}
		
		if (platform == PLATFORM.GAMECENTER) {
			gamecenter = GameCenterManager.GetInstance ();
		}
		
		if (platform == PLATFORM.WECHAT) {
			wechat.ShareLink ();
		}
	}
	
	//在此处建立各平台回调
	/// <summary>
	/// Ons the manager init callback.
	/// </summary>
	/// <param name="data">Data.</param>
	void OnManagerInitCallback (string data)
	{
		initkey = false;
		OnInit (data);
	}
	
	public void OnManagerLoginCallback (string data)
	{
		logMgr.Log("OnManagerLoginCallback:"+data);
		if (data.Equals(string.Empty)) {					
			OnGameLoginCallback ("error", "login error",string.Empty);
			return;
		} else {
			platformId = data;
			syrolorid.GetTIDInfo (GetPlatform(), data,string.Empty,string.Empty);				
		} 
	}
	/// <summary>
	/// Ons the manager share callback.
	/// </summary>
	/// <param name="data">Data.</param>
	void OnManagerShareCallback (string data)
	{
		OnShare (data);
	}
	
	public string platformId ;
	/// <summary>
	/// Gets the platform.
	/// </summary>
	/// <returns>The platform.</returns>
	string GetPlatform ()
	{
		if (accountplatform == PLATFORM.FACEBOOK) {
			return "facebook";
		} else if (accountplatform == PLATFORM.GAMECENTER) {
			return "gameCenter";
		} else if (accountplatform == PLATFORM.GOOGLEPLUS) {
			return "playCenter";
		} else if (accountplatform == PLATFORM.GUEST) {
			return "guest";
		} else if (accountplatform == PLATFORM.WECHAT) {
			return "weixin";
		} else if (accountplatform == PLATFORM.QQ) {
			return "qq";
		} else if (accountplatform == PLATFORM.EMAIL) {
			return "email";
		} else {
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Gets the platform.
	/// </summary>
	/// <returns>The platform.</returns>
	/// <param name="platform">Platform.</param>
	public PLATFORM GetPlatform (string platform)
	{
		if (platform.Equals ("facebook")) {
			return PLATFORM.FACEBOOK;
		}

		if (platform.Equals ("gameCenter")) {
			return PLATFORM.GAMECENTER;
		}

		if (platform.Equals ("playCenter")) {
			return PLATFORM.GOOGLEPLUS;
		}

		if (platform.Equals ("guest")) {
			return PLATFORM.GUEST;
		}

		if (platform.Equals ("weixin")) {
			return PLATFORM.WECHAT;
		}

		if (platform.Equals ("qq")) {
			return PLATFORM.QQ;
		}

		if (platform.Equals ("email")) {
			return PLATFORM.EMAIL;
		}

		return PLATFORM.NULL;
	}

	public string TID;
	public string TOKEN;
	public string logcat;
}
