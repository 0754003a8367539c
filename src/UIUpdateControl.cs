using UnityEngine;

/// <summary>The panel that asks for a new version: its button opens the Update server's page.</summary>
public class UIUpdateControl : UIPanelControl
{
	public string url;
	public GameObject buttonUpdate;

	public override void SetEvent()
	{
		buttonUpdate.GetComponent<UIEventButton>().onButtonClick += OnUpdate;
	}

	void OnUpdate(GameObject sender)
	{
		Application.OpenURL(url);
	}
}
