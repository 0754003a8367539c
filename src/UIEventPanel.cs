/*
 * Holds a panel's elements by uiID and registers the panel with UIEventManger under panelName.
 * Elements come from two sources: storePool, filled in the editor and loaded once by Initialize,
 * and RegisterElement calls that elements make at runtime. When the editor has set storeMark,
 * Awake skips self-registration and leaves it to UIEventPanelHelp.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEventPanel : MonoBehaviour
{
    public string panelName;
    public bool storeMark = false;
    private bool isInited = false;
    private Dictionary<string, UIEventElement> uiElements = new Dictionary<string, UIEventElement>(16);

    [SerializeField]
    public List<UIEventElement> storePool = new List<UIEventElement>();

    private void Awake()
    {
        Initialize();
        if (!storeMark)
        {
            UIEventManger.Instance.RegisterPanel(panelName, this);
            storeMark = true;
        }
    }

    public void Initialize()
    {
        if (!isInited)
        {
            uiElements.Clear();
            foreach (var uiElement in storePool)
            {
                // Add throws on a duplicate uiID in storePool, while RegisterElement silently
                // ignores duplicates.
                uiElements.Add(uiElement.uiID, uiElement);
            }
            isInited = true;
        }
    }

    private void OnDestroy()
    {
        UIEventManger.Instance.UnRegisterPanel(panelName);
    }

    public void RegisterElement(string uiID, UIEventElement element)
    {
        if (!uiElements.ContainsKey(uiID))
        {
            uiElements.Add(uiID, element);
        }
    }

    public UIEventElement this[string index]
    {
        get { return uiElements[index]; }
    }

    public Dictionary<string, UIEventElement> GetuiElements()
    {
        return uiElements;
    }
}
