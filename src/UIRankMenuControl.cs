using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// The ranking: one line per player (rank, name, score) made from a template line, and the player's
/// own rank and totals; the back button returns to the main menu.
/// </summary>
public class UIRankMenuControl : UIPanelControl
{
	public Transform list;
	/// <summary>An inactive line with a Text, cloned for each player.</summary>
	public GameObject itemTemplate;
	public Text myRank;
	public Text myScore;
	public Text myStats;
	public GameObject buttonBack;

	private List<GameObject> m_items = new List<GameObject>();

	public override void SetEvent()
	{
		buttonBack.GetComponent<UIEventButton>().onButtonClick += OnBack;
	}

	public void UpdateData(List<RankData> ranks)
	{
		while (m_items.Count < ranks.Count)
		{
			GameObject item = Instantiate(itemTemplate, list);
			item.name = "Rank" + (m_items.Count + 1);
			m_items.Add(item);
		}
		for (int i = 0; i < m_items.Count; i++)
		{
			m_items[i].SetActive(i < ranks.Count);
			if (i < ranks.Count)
			{
				m_items[i].GetComponent<Text>().text = ranks[i].rank + " " + ranks[i].name + " " + ranks[i].num;
			}
		}
		myRank.text = DataCenter.Save().rank.ToString();
		myScore.text = DataCenter.Save().Score.ToString();
		myStats.text = DataCenter.Save().gameCount + " / " + DataCenter.Save().killCount + " / " + DataCenter.Save().winCount;
	}

	void OnBack(GameObject sender)
	{
		Close();
		UIEventManger.Instance["Main_Menu"].GetComponent<UIPanelControl>().Open();
	}
}
