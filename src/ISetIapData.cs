/*
 * Declares an event-system message interface whose receivers accept an IapData value.
 */
using UnityEngine.EventSystems;

public interface ISetIapData : IEventSystemHandler
{
    void SetData(IapData data);
}
