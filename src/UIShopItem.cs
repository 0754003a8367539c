using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// One product of the store: its gold and the store's price label (the billing plugin's, loaded at
/// login; the catalogue's price until then), and the buy button that starts the purchase.
/// </summary>
public class UIShopItem : MonoBehaviour, ISetIapData
{
	public Text text;
	public GameObject buttonBuy;

	private IapData m_data;

	void Awake()
	{
		buttonBuy.GetComponent<UIEventButton>().onButtonClick += OnBuy;
	}

	public void SetData(IapData data)
	{
		m_data = data;
	}

	void Update()
	{
		int index = DataCenter.State().productIdList.IndexOf(m_data.Id);
		List<string> labels = DataCenter.State().productIdMoneyList;
		text.text = m_data.Gold + " gold " + (index < labels.Count ? labels[index] : m_data.Price.ToString());
	}

	void OnBuy(GameObject sender)
	{
		wsProtocalManager.Instance.StartBuyIap(m_data.Id, m_data.Price.ToString());
	}
}
