/*
 * Routes pointer events on a pickup button to one action, chosen by EventType in Awake. The action
 * picks up the current melee or shoot weapon, or the current item into slot 0 or 1. In offline
 * mode it calls the player's GetItem directly; otherwise it sends a GameGetItem request with the
 * pickup's Id. It then hides the pickup prompt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TALTATOR;
using System;

namespace TALTATOR
{
public class UIControlEvent : MonoBehaviour, IPointerDownHandler,IPointerUpHandler,IPointerClickHandler {

    public enum UIEventType
    {
        MeleePickup,
        ShootPickup,
        ItemPickup1,
        ItemPickup2
    }

    public delegate void EventOnPointerDown();
    public delegate void EventOnPointerUp();
    public delegate void EventOnPointerClick();

    /// <summary>
    /// Public so other code can assign them; only OnPointDown is set here.
    /// </summary>
    public EventOnPointerDown OnPointDown;
    public EventOnPointerDown OnPointUp;
    public EventOnPointerDown OnPointClick;

	public UIEventType EventType;

	/// <summary>
	/// Runs once, so changing EventType afterwards does not rebind the handler.
	/// </summary>
	void Awake()
	{
		switch(EventType)
		{
		case UIEventType.MeleePickup:
			OnPointDown = OnPointDownEventMeleePickup;
			break;
		case UIEventType.ShootPickup:
			OnPointDown = OnPointDownEventShootPickup;
			break;
		case UIEventType.ItemPickup1:
			OnPointDown = OnPointDownEventItem1Pickup;
			break;
		case UIEventType.ItemPickup2:
			OnPointDown = OnPointDownEventItem2Pickup;
			break;
		}
	}

    #region Pointer interrupt

    public void OnPointerClick(PointerEventData eventData)
    {
        // The null check matters because the up and click delegates have no default handler.
        if (OnPointClick != null)
        {
            OnPointClick();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointDown != null)
        {
            OnPointDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointUp != null)
        {
            OnPointUp();
        }
    }

    #endregion

    #region Private Function

	void OnPointDownEventMeleePickup()
	{
        // A press while the player is firing does nothing, and the prompt stays shown.
        if (GameLogic.Instance.player.isFire)
        {
            return;
        }

        if (GameLogic.Instance.CurrentPickupMelee != null)
		{
			if (Util.s_offlineMode)
			{
				// Weapons pass slot -1; the item buttons pass 0 or 1.
				GameLogic.Instance.player.GetItem(GameLogic.Instance.CurrentPickupMelee, -1);
			}
			else
			{
				wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, GameLogic.Instance.CurrentPickupMelee.Id, -1);
			}
        }
	
        // Hides the prompt even when no pickup was available.
        UISurvivalModeManager.Instance.SetMeleePickupShow(false, null, 0, 0);
	}

	void OnPointDownEventShootPickup()
	{
        if (GameLogic.Instance.player.isFire)
        {
            return;
        }

		if (GameLogic.Instance.CurrentPickupShoot != null)
        {
			if (Util.s_offlineMode)
			{
				GameLogic.Instance.player.GetItem(GameLogic.Instance.CurrentPickupShoot, -1);
			}
			else
			{
				wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, GameLogic.Instance.CurrentPickupShoot.Id, -1);
			}
        }
	
        UISurvivalModeManager.Instance.SetShootPickupShow(false, null, 0, 0);
	}

	void OnPointDownEventItem1Pickup()
	{

        // There is no firing check here, unlike the weapon pickups.
        if (GameLogic.Instance.CurrentPickupItem != null)
        {
			if (Util.s_offlineMode)
			{
				GameLogic.Instance.player.GetItem(GameLogic.Instance.CurrentPickupItem, 0);
			}
			else
			{
				wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, GameLogic.Instance.CurrentPickupItem.Id, 0);
			}
        }

        UISurvivalModeManager.Instance.SetItemPickupEable(false);
    }

	void OnPointDownEventItem2Pickup()
	{
        if (GameLogic.Instance.CurrentPickupItem != null)
        {
			if (Util.s_offlineMode)
			{
				GameLogic.Instance.player.GetItem(GameLogic.Instance.CurrentPickupItem, 1);
			}
			else
			{
				wsProtocalManager.Instance.SendRequest(Command.Type.GameGetItem, GameLogic.Instance.CurrentPickupItem.Id, 1);
			}
        }

        UISurvivalModeManager.Instance.SetItemPickupEable(false);
    }

    #endregion
}

}
