using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup that shows what the player got (gold of a video or a purchase, chicken of the daily
/// award); its OK button closes it.
/// </summary>
public class IapGetGoldMenuControl : UIPanelControl
{
	public Text numText;
	/// <summary>Shown when the amount was bought.</summary>
	public GameObject iapMark;
	public GameObject buttonOk;

	public override void SetEvent()
	{
		buttonOk.GetComponent<UIEventButton>().onButtonClick += OnOk;
	}

	public void SetData(string num, bool isIap)
	{
		numText.text = "+" + num;
		iapMark.SetActive(isIap);
	}

	void OnOk(GameObject sender)
	{
		Close();
	}
}
