using UnityEngine;
using UnityEngine.UI;
using TALTATOR;

/// <summary>The input-name menu: its OK button sends the typed name to the game server (SetUserName).</summary>
public class UIInputNameMenuControl : UIPanelControl
{
	public InputField nameInput;
	public GameObject buttonOk;

	public override void SetEvent()
	{
		buttonOk.GetComponent<UIEventButton>().onButtonClick += OnOk;
	}

	void OnOk(GameObject sender)
	{
		string name = nameInput.text.Trim();
		if (name.Length > 0)
		{
			wsProtocalManager.Instance.SendRequest(Command.Type.SetUserName, name);
		}
	}
}
