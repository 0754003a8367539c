using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SyrolorGame.JSON;

/// <summary>
/// Syrolor I d manager.
/// </summary>
public class SyrolorIDManager : MonoBehaviour 
{
	public delegate void OnCreateTIDCallback(string callback);
	public delegate void OnGetTIDInfoCallback(string callback);
	public delegate void OnBindTIDCallback(string callback);

	public delegate void OnShortTIDCallback(string callback);
	public delegate void OnCheckTIDCallback(string callback);
	/// <summary>
	/// Raises the create T ID event.
	/// </summary>
	public event OnCreateTIDCallback OnCreateTID;

	/// <summary>
	/// Raises the get T ID info event.
	/// </summary>
	public event OnGetTIDInfoCallback OnGetTIDInfo;

	/// <summary>
	/// Raises the bind T ID event.
	/// </summary>
	public event OnBindTIDCallback OnBindTID;

	/// <summary>
	/// Raises the sh or ttid event.
	/// </summary>
	public event OnShortTIDCallback OnShortTID;

	/// <summary>
	/// Raises the check T ID event.
	/// </summary>
	public event OnCheckTIDCallback OnCheckTID;

	void Start () 
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update () 
	{
	
	}

	/// <summary>
	/// Sets the URL.
	/// </summary>
	/// <param name="link">Link.</param>
	public void SetUrl(string link){
		TAConfig.Instance.server_account_url = link;
	}

	/// <summary>
	/// Sets the key.
	/// </summary>
	/// <param name="key">Key.</param>
	public void SetKey(string key){
		TAConfig.Instance.server_account_key = key;
	}

	//连接状态标志
	bool linkkey = false;

	//校验TOKEN
	/// <summary>
	/// Checks the T ID.
	/// </summary>
	/// <param name="tid">Tid.</param>
	/// <param name="tokenStr">Token string.</param>
	public void CheckTID (string tid,string tokenStr)
	{
		if (linkkey) {
			return;
		}
		linkkey = true;
		StartCoroutine (_CheckTID (tid, tokenStr));
	}

	/// <summary>
	/// Creates the T ID.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	public void CreateTID (string platform, string platformId)
	{
		if (linkkey) {
			return;
		}
		linkkey = true;
		StartCoroutine (_CreateTID (platform, platformId));
	}

	/// <summary>
	/// Gets the T ID info.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	/// <param name="password">Password.</param>
	/// <param name="gameId">Game identifier.</param>
	public void GetTIDInfo (string platform, string platformId,string password="",string gameId="")
	{
		if (linkkey) {
			return;
		}
		linkkey = true;
		StartCoroutine (_GetTIDInfo (platform, platformId,password,gameId));
	}

	/// <summary>
	/// Binds the T ID.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	/// <param name="tid">Tid.</param>
	public void BindTID(string platform, string platformId, string tid)
	{
		if (linkkey) {
			return;
		}
		linkkey = true;
		StartCoroutine (_BindTID (platform, platformId, tid));
	}

	/// <summary>
	/// Saves the platform.
	/// </summary>
	/// <param name="platform">Platform.</param>
	public void SavePlatform(string platform){
		PlayerPrefs.SetString ("lastPlatform", platform);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Gets the platform.
	/// </summary>
	/// <returns>The platform.</returns>
	public string GetPlatform(){
		return PlayerPrefs.GetString ("lastPlatform");
	}

	/// <summary>
	/// The is short TI.
	/// </summary>
	bool UseShortID = false;
	/// <summary>
	/// Uses the short TI.
	/// </summary>
	/// <param name="isTrue">If set to <c>true</c> is true.</param>
	public void UseShortTID(bool isTrue){
		UseShortID = isTrue;
	}
  	/// <summary>
	/// Gets the short TI.
	/// </summary>
	/// <param name="tid">Tid.</param>
	public void GetShortTID(string tid)
	{
		if (linkkey) {
			return;
		}
		linkkey = true;
		StartCoroutine (_ShortTID (tid));
	}
	
	/// <summary>
	/// Creates the T ID.
	/// </summary>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	private IEnumerator _CreateTID (string platform, string platformId)
	{
		JSONObject json = new JSONObject ();
		json.Add ("msgType", 6001);
		json.Add ("platform", platform);
		json.Add ("platformId", platformId);
		if(UseShortID){
			json.Add ("intId", "true");
		}
		string jsonstr = json.ToString();
		logMgr.Log (jsonstr);
		byte[] data=XXTEA.Encrypt(json.ToString(), TAConfig.Instance.server_account_key);
		WWW www = new WWW (TAConfig.Instance.server_account_url,data);
		yield return www;
		linkkey = false;
		OnCreateTID (XXTEA.Decrypt(www.bytes, TAConfig.Instance.server_account_key));
	}

	/// <summary>
	/// Gets the T ID info.
	/// </summary>
	/// <returns>The T ID info.</returns>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	/// <param name="password">Password.</param>
	/// <param name="gameId">Game identifier.</param>
	private IEnumerator _GetTIDInfo (string platform, string platformId, string password, string gameId)
	{
		logMgr.Log("_GetTIDInfo platform "+platform+"  platformId "+platformId);
		JSONObject json = new JSONObject ();
		json.Add ("msgType", 6003);
		json.Add ("platform", platform );
		json.Add ("platformId", platformId);
		if (UseShortID) {
			json.Add ("intId", "true");
		}
		if (platform.Equals("email")) {
			json.Add ("password", password);
			json.Add ("gameId", gameId);
		}
		string jsonstr = json.ToString();
		if (!platform.Equals("email")) {
			logMgr.Log (jsonstr);
		}
		byte[] data=XXTEA.Encrypt(jsonstr, TAConfig.Instance.server_account_key);
		WWW www = new WWW (TAConfig.Instance.server_account_url,data);
		yield return www;
		linkkey = false;
	    OnGetTIDInfo (XXTEA.Decrypt(www.bytes, TAConfig.Instance.server_account_key));
	}

	/// <summary>
	/// Binds the T ID.
	/// </summary>
	/// <returns>The T ID.</returns>
	/// <param name="platform">Platform.</param>
	/// <param name="platformId">Platform identifier.</param>
	/// <param name="tid">Tid.</param>
	private IEnumerator _BindTID(string platform, string platformId, string tid)
	{
		JSONObject json = new JSONObject ();
		json.Add ("msgType", 6002);
		json.Add ("platform", platform);
		json.Add ("platformId", platformId);
		json.Add ("tid", tid);
		byte[] data=XXTEA.Encrypt(json.ToString(), TAConfig.Instance.server_account_key);
		WWW www = new WWW (TAConfig.Instance.server_account_url,data);
		yield return www;
		linkkey = false;
		OnBindTID (XXTEA.Decrypt(www.bytes, TAConfig.Instance.server_account_key));
	}

	/// <summary>
	/// Checks the T ID.
	/// </summary>
	/// <returns>The T ID.</returns>
	/// <param name="tid">Tid.</param>
	/// <param name="tokenStr">Token string.</param>
	private IEnumerator _CheckTID (string tid,string tokenStr)
	{
		JSONObject json = new JSONObject ();
		json.Add ("msgType", 6005);
		json.Add ("tid", tid);
		json.Add ("validToken", tokenStr);
		byte[] data=XXTEA.Encrypt(json.ToString(), TAConfig.Instance.server_account_key);
		WWW www = new WWW (TAConfig.Instance.server_account_url,data);
		yield return www;
		linkkey = false;
		OnCheckTID (XXTEA.Decrypt(www.bytes, TAConfig.Instance.server_account_key));
	}

	/// <summary>
	/// Gets the TI.
	/// </summary>
	/// <returns>The TI.</returns>
	/// <param name="tid">Tid.</param>
	private IEnumerator _ShortTID (string tid)
	{
		JSONObject json = new JSONObject ();
		json.Add ("msgType", 6004);
		json.Add ("tid", tid);
		byte[] data=XXTEA.Encrypt(json.ToString(), TAConfig.Instance.server_account_key);
		WWW www = new WWW (TAConfig.Instance.server_account_url,data);
		yield return www;
		linkkey = false;
		OnShortTID (XXTEA.Decrypt(www.bytes, TAConfig.Instance.server_account_key));
	}
}
