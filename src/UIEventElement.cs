/*
 * On Awake, registers itself under uiID with the nearest UIEventPanel in its parents, unless the
 * editor has already stored it.
 */
using UnityEngine;

public class UIEventElement : MonoBehaviour
{
    public string uiID;
    public bool storeMark = false;

    private void Awake()
    {
        if (!storeMark)
        {
            this.GetComponentInParent<UIEventPanel>().RegisterElement(uiID, this);
            storeMark = true;
        }
    }
}
