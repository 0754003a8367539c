using UnityEngine;

/// <summary>
/// The control of a panel (a UIEventPanel with a CanvasGroup): Open shows the panel, Close hides it.
/// Subclasses bind their buttons in SetEvent.
/// </summary>
public class UIPanelControl : MonoBehaviour
{
	protected virtual void Awake()
	{
		SetEvent();
	}

	public virtual void SetEvent()
	{
	}

	/// <summary>Shows the panel; layer, when not -1, is its place among its siblings, else it goes on top.</summary>
	public virtual void Open(int layer = -1)
	{
		if (layer < 0)
		{
			transform.SetAsLastSibling();
		}
		else
		{
			transform.SetSiblingIndex(layer);
		}
		SetVisible(true);
	}

	public virtual void Close()
	{
		SetVisible(false);
	}

	public bool IsOpen()
	{
		return GetComponent<CanvasGroup>().alpha > 0;
	}

	private void SetVisible(bool visible)
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = visible ? 1 : 0;
		canvasGroup.interactable = visible;
		canvasGroup.blocksRaycasts = visible;
	}
}
