using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// The lobby (StartGame_Menu): one line per place of the room with the name of the player in it, the
/// count of players, the countdown to the match; the back button leaves the room (Leave).
/// </summary>
public class UIStartGameMenuControl : UIPanelControl
{
	public Transform list;
	/// <summary>An inactive line with a Text, cloned for each place of the room.</summary>
	public GameObject itemTemplate;
	public Text playerCount;
	public Text time;
	public GameObject buttonBack;

	private List<GameObject> m_items = new List<GameObject>();

	public override void SetEvent()
	{
		buttonBack.GetComponent<UIEventButton>().onButtonClick += OnBack;
	}

	/// <summary>Makes the room's places, all empty, and clears the countdown.</summary>
	public void Init(int max)
	{
		while (m_items.Count < max)
		{
			GameObject item = Instantiate(itemTemplate, list);
			item.name = "Player" + (m_items.Count + 1);
			m_items.Add(item);
		}
		for (int i = 0; i < m_items.Count; i++)
		{
			m_items[i].SetActive(i < max);
			m_items[i].GetComponent<Text>().text = string.Empty;
		}
		time.text = string.Empty;
	}

	/// <summary>Writes the room's players into its places.</summary>
	public void UpDataPlayer()
	{
		int i = 0;
		foreach (LobbyPlayerData player in DataCenter.State().lobbyAllPlayer.Values)
		{
			if (i >= m_items.Count)
			{
				break;
			}
			m_items[i].GetComponent<Text>().text = player.userName;
			i++;
		}
		for (; i < m_items.Count; i++)
		{
			m_items[i].GetComponent<Text>().text = string.Empty;
		}
		playerCount.text = DataCenter.State().lobbyAllPlayer.Count + " / " + DataCenter.State().atLeastPlayerCount;
	}

	public void UpDataTime(int seconds)
	{
		time.text = seconds.ToString();
	}

	void OnBack(GameObject sender)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.Leave);
	}
}
