using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// The store (Shop_Menu), opened by the main menu's shop button: one item per product of the game
/// server's catalogue, made from a template item that gets its IapData through ISetIapData; the
/// rewarded video's button with the gold a video pays and the cooldown (TapjoyControl shows the video
/// when one is ready); the back button.
/// </summary>
public class UIShopMenuControl : UIPanelControl
{
	public Transform list;
	/// <summary>An inactive item with a UIShopItem.</summary>
	public GameObject itemTemplate;
	public Text adText;
	public GameObject buttonAd;
	public GameObject buttonBack;

	private Dictionary<string, GameObject> m_items = new Dictionary<string, GameObject>();

	public override void SetEvent()
	{
		buttonAd.GetComponent<UIEventButton>().onButtonClick += OnAd;
		buttonBack.GetComponent<UIEventButton>().onButtonClick += OnBack;
	}

	void Update()
	{
		// Each catalogue reply appends to the lists, so a product may be listed twice: one item each.
		DataState state = DataCenter.State();
		for (int i = 0; i < state.productIdList.Count; i++)
		{
			string id = state.productIdList[i];
			if (m_items.ContainsKey(id))
			{
				continue;
			}
			GameObject item = Instantiate(itemTemplate, list);
			item.name = id;
			item.SetActive(true);
			IapData data = new IapData { Id = id, Gold = int.Parse(state.productGoldList[i]), Price = float.Parse(state.productPriceList[i]) };
			ExecuteEvents.Execute<ISetIapData>(item, null, (handler, eventData) => handler.SetData(data));
			m_items.Add(id, item);
		}
		DataSave save = DataCenter.Save();
		adText.text = "+" + save.AdGold + (save.AdTime > 0 ? " in " + save.AdTime + " s" : "");
	}

	void OnAd(GameObject sender)
	{
		TapjoyControl.Instance.ShowContent();
	}

	void OnBack(GameObject sender)
	{
		Close();
	}
}
