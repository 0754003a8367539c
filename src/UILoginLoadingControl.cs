using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login screen's loading panel: a bar and a line of text. While waiting the bar shows what
/// SetLoading gives; a run fills it to 100 and then opens the login menu.
/// </summary>
public class UILoginLoadingControl : UIPanelControl
{
	public enum LoadingState
	{
		LoadingWait,
		LoadingRun,
	}

	public Slider loadingSlider;
	public Text loadingText;
	/// <summary>Percent a second that a run fills the bar.</summary>
	public float runSpeed = 100f;

	private LoadingState m_state = LoadingState.LoadingWait;
	private bool m_loop;

	public void PlayLoading(LoadingState state, bool loop)
	{
		m_state = state;
		m_loop = loop;
	}

	public void SetTextId(string key)
	{
		LocalizationText.SetText(loadingText, key);
	}

	public void SetLoading(float percent)
	{
		loadingSlider.value = percent;
	}

	void Update()
	{
		if (m_state != LoadingState.LoadingRun)
		{
			return;
		}
		loadingSlider.value = Mathf.Min(100f, loadingSlider.value + runSpeed * Time.deltaTime);
		if (loadingSlider.value >= 100f)
		{
			m_state = LoadingState.LoadingWait;
			Close();
			UIEventManger.Instance[UIMenuState.m_panel_login].GetComponent<UILoginMenuControl>().Open(-1);
		}
	}
}
