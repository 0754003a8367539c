using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// The skin menu: one line per avatar (name, price, owned, worn) made from a template line with Buy
/// and Use buttons (BuyAvatar, SelectAvatar to the game server), the wallet, the popup of a skin just
/// got, and the back button to the panel it was opened from. Each line gets its SkinData and the worn
/// index through ISetSkinData.
/// </summary>
public class UIChangeSkinMenuControl : UIPanelControl
{
	/// <summary>One avatar as the menu shows it.</summary>
	public struct SkinData
	{
		public Defined.AvatarType type;
		public int costGold;
		public int costChicken;
		public float discount;
		public bool isHave;
	}

	public Transform list;
	/// <summary>An inactive line: a UISkinItem and the buttons "Buy" and "Use".</summary>
	public GameObject itemTemplate;
	public Text gold;
	public Text chicken;
	public GameObject buttonBack;
	/// <summary>The popup of a skin just got, with its text and OK button.</summary>
	public GameObject skinGet;
	public Text skinGetText;
	public GameObject buttonSkinGetOk;

	private List<GameObject> m_items = new List<GameObject>();
	private SkinData[] m_skins = new SkinData[0];

	public override void SetEvent()
	{
		buttonBack.GetComponent<UIEventButton>().onButtonClick += OnBack;
		buttonSkinGetOk.GetComponent<UIEventButton>().onButtonClick += OnSkinGetOk;
	}

	/// <summary>Shows the avatars, prices, ownership and wallet of the save data.</summary>
	public void UpdateData()
	{
		DataSave save = DataCenter.Save();
		m_skins = new SkinData[save.sellInfo.Length];
		for (int i = 0; i < m_skins.Length; i++)
		{
			m_skins[i].type = (Defined.AvatarType)i;
			m_skins[i].costGold = save.sellInfo[i].costGold;
			m_skins[i].costChicken = save.sellInfo[i].costChicken;
			m_skins[i].discount = save.sellInfo[i].discount;
			m_skins[i].isHave = i < save.avatarInfo.Count && save.avatarInfo[i];
		}
		while (m_items.Count < m_skins.Length)
		{
			int index = m_items.Count;
			GameObject item = Instantiate(itemTemplate, list);
			item.name = "Skin" + index;
			item.SetActive(true);
			item.transform.Find("Buy").GetComponent<UIEventButton>().onButtonClick += sender => OnBuy(index);
			item.transform.Find("Use").GetComponent<UIEventButton>().onButtonClick += sender => OnUse(index);
			m_items.Add(item);
		}
		for (int i = 0; i < m_items.Count; i++)
		{
			m_items[i].SetActive(i < m_skins.Length);
			if (i < m_skins.Length)
			{
				SkinData skin = m_skins[i];
				ExecuteEvents.Execute<ISetSkinData>(m_items[i], null, (handler, eventData) => handler.SetData(skin, save.CurAvatar));
			}
		}
		gold.text = save.Money.ToString();
		chicken.text = save.Crystal.ToString();
	}

	/// <summary>Back to the start: the popup closed.</summary>
	public void Reset()
	{
		skinGet.SetActive(false);
	}

	/// <summary>Shows the popup of the skin now worn.</summary>
	public void OpenSkinGet()
	{
		skinGetText.text = ((Defined.AvatarType)DataCenter.Save().CurAvatar).ToString();
		skinGet.SetActive(true);
	}

	void OnBuy(int index)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.BuyAvatar, index);
	}

	void OnUse(int index)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.SelectAvatar, index);
	}

	void OnSkinGetOk(GameObject sender)
	{
		skinGet.SetActive(false);
	}

	void OnBack(GameObject sender)
	{
		Close();
		string before = string.IsNullOrEmpty(UIEventManger.Instance.before_panel) ? "Main_Menu" : UIEventManger.Instance.before_panel;
		UIEventManger.Instance[before].GetComponent<UIPanelControl>().Open();
	}
}
