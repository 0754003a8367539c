using UnityEngine;
using UnityEngine.UI;
using TALTATOR;

/// <summary>
/// The main menu: the player's name and wallet, and the buttons that ask the game server for the
/// skins, the ranking, the daily award, the wallet and the store's catalogue; the play button searches
/// a match (Search). A player without a name is asked for one first.
/// </summary>
public class UIMainMenuControl : UIPanelControl
{
	public Text playerName;
	public Text gold;
	public Text chicken;
	public GameObject buttonSkin;
	public GameObject buttonRank;
	public GameObject buttonDaily;
	public GameObject buttonWallet;
	public GameObject buttonShop;
	public GameObject buttonPlay;

	public override void SetEvent()
	{
		buttonSkin.GetComponent<UIEventButton>().onButtonClick += OnSkin;
		buttonRank.GetComponent<UIEventButton>().onButtonClick += OnRank;
		buttonDaily.GetComponent<UIEventButton>().onButtonClick += OnDaily;
		buttonWallet.GetComponent<UIEventButton>().onButtonClick += OnWallet;
		buttonShop.GetComponent<UIEventButton>().onButtonClick += OnShop;
		buttonPlay.GetComponent<UIEventButton>().onButtonClick += OnPlay;
	}

	void Start()
	{
		SetPlayerName(DataCenter.Save().userName);
		if (string.IsNullOrEmpty(DataCenter.Save().userName))
		{
			UIEventManger.Instance["InputNameMenu"].GetComponent<UIPanelControl>().Open();
		}
	}

	void Update()
	{
		gold.text = DataCenter.Save().Money.ToString();
		chicken.text = DataCenter.Save().Crystal.ToString();
	}

	public void SetPlayerName(string name)
	{
		playerName.text = name;
	}

	void OnSkin(GameObject sender)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.GetAvatarInfos);
	}

	void OnRank(GameObject sender)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.GetLeaderboard);
	}

	void OnDaily(GameObject sender)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.DailyAward);
	}

	void OnWallet(GameObject sender)
	{
		wsProtocalManager.Instance.SendRequest(Command.Type.GetPlayerInfos);
	}

	void OnShop(GameObject sender)
	{
		UIEventManger.Instance["Shop_Menu"].GetComponent<UIPanelControl>().Open();
		wsProtocalManager.Instance.SendRequest(Command.Type.GetIAPInfos);
	}

	void OnPlay(GameObject sender)
	{
		// A new search starts from an empty lobby (the last match's players are still listed).
		DataCenter.State().RemoveAllLobbyPlayer();
		wsProtocalManager.Instance.SendRequest(Command.Type.Search);
	}
}
