using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the localized text of a key on the Text of its object: the key it wakes with, then the one
/// SetText is given.
/// </summary>
public class LocalizationControl : MonoBehaviour
{
	public string key;

	void Awake()
	{
		SetText();
	}

	/// <summary>Shows the stored key.</summary>
	public void SetText()
	{
		LocalizationText.SetText(GetComponent<Text>(), key);
	}

	public void SetText(string key)
	{
		this.key = key;
		SetText();
	}

	/// <summary>Shows the text of key formatted with args.</summary>
	public void SetText(string key, params object[] args)
	{
		this.key = key;
		LocalizationText.SetText(GetComponent<Text>(), key, args);
	}

	/// <summary>Shows the stored key formatted with args.</summary>
	public void SetText(string[] args)
	{
		LocalizationText.SetText(GetComponent<Text>(), key, args);
	}
}
