using UnityEngine;
using TALTATOR;

/// <summary>The login menu's panel: its button logs in to the game server with the device id.</summary>
public class UILoginMenuControl : UIPanelControl
{
	public GameObject buttonLogin;

	public override void SetEvent()
	{
		buttonLogin.GetComponent<UIEventButton>().onButtonClick += OnLogin;
	}

	void OnLogin(GameObject sender)
	{
		UIMenuState.m_islogin = true;
		UIGamePublicControl.Instance.ConcentOpen();
		wsProtocalManager.Instance.SendRequest(Command.Type.Login);
	}
}
