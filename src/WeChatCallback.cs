using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// We chat callback.
/// </summary>
public class WeChatCallback : MonoBehaviour {
	/// <summary>
	/// The Logcat.
	/// </summary>
	public Text Logcat;
	public delegate void OnLoginCallback(string data);
	public delegate void OnInitCallback(string data);
	public delegate void OnShareCallback(string data);
	public event OnInitCallback OnInit;
	public event OnLoginCallback OnLogin;
	public event OnShareCallback OnShare;
	/// <summary>
	/// The gcode.
	/// </summary>
	public string gcode;
	/// <summary>
	/// The wechat.
	/// </summary>
	private TAConfig.WeChat wechat;
	//http回掉
	/// <summary>
	/// The https.
	/// </summary>
	private SyrolorHttps https;
	// Use this for initialization
	void Start () {	
		wechat = TAConfig.Instance.wechat;
		https = gameObject.AddComponent<SyrolorHttps>();
		DontDestroyOnLoad (gameObject);
	}

	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Init the specified cancallback.
	/// </summary>
	/// <param name="cancallback">Cancallback.</param>
	public void Init(bool cancallback){
		if (cancallback) {
			StartCoroutine (InitCallback ());
		}
	}

	/// <summary>
	/// Logout this instance.
	/// </summary>
	public void Logout(){
		PlayerPrefs.SetString ("WXopenid", string.Empty);
		PlayerPrefs.SetString ("WXaccess_token", string.Empty);
		PlayerPrefs.SetString ("WXrefresh_token", string.Empty);
		PlayerPrefs.SetString ("WXtime_now", string.Empty+0);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Inits the callback.
	/// </summary>
	IEnumerator InitCallback(){
		yield return new WaitForFixedUpdate ();
		OnInit ("weixin init");
	}

	/// <summary>
	/// Logins the callback.
	/// </summary>
	/// <param name="data">Data.</param>
	public void LoginCallback(string data){
		logMgr.Log("WeChatCallback::LoginCallback");
		OnLogin (data);
	}
}
