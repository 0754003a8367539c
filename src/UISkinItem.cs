using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the skin menu: the avatar's name, its price, whether it is owned and whether it is worn,
/// as the menu hands them through ISetSkinData.
/// </summary>
public class UISkinItem : MonoBehaviour, ISetSkinData
{
	public Text text;

	public void SetData(UIChangeSkinMenuControl.SkinData data, int currentIndex)
	{
		string price = data.costGold > 0 ? data.costGold + " gold" : data.costChicken > 0 ? data.costChicken + " chicken" : "free";
		text.text = data.type + " " + price + (data.isHave ? " owned" : "") + ((int)data.type == currentIndex ? " worn" : "");
	}
}
