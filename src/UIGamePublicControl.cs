using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The panels every screen shares, kept across scene loads: the notice (a title, a text and an OK
/// button) and the connecting mask shown while the game waits for the server.
/// </summary>
public class UIGamePublicControl : MonoBehaviour
{
	private static UIGamePublicControl s_instance;

	public GameObject noticePanel;
	public Text noticeTitle;
	public Text noticeContent;
	public GameObject noticeButton;
	public GameObject concentPanel;

	/// <summary>When set, the notice's button goes back to the login screen.</summary>
	private bool m_backToLogin;

	public static UIGamePublicControl Instance
	{
		get { return s_instance; }
	}

	void Awake()
	{
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		noticeButton.GetComponent<UIEventButton>().onButtonClick += OnNoticeButton;
	}

	public void NoticeOpen()
	{
		noticePanel.SetActive(true);
	}

	public void SetNoticeData(string title, string content, bool backToLogin)
	{
		noticeTitle.text = title;
		noticeContent.text = content;
		m_backToLogin = backToLogin;
	}

	void OnNoticeButton(GameObject sender)
	{
		noticePanel.SetActive(false);
		if (m_backToLogin)
		{
			m_backToLogin = false;
			SceneManager.LoadScene("UIGameLogin");
		}
	}

	public void ConcentOpen()
	{
		concentPanel.SetActive(true);
	}

	public void ConcentClose()
	{
		concentPanel.SetActive(false);
	}
}
