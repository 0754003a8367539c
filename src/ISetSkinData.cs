/*
 * Declares an event-system message interface that passes a skin entry and its current index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public interface ISetSkinData : IEventSystemHandler
{
    void SetData(UIChangeSkinMenuControl.SkinData data, int currentIndex);
}
