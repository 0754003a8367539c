/*
 * The Store context menu collects every child panel and then each panel's child elements, marking
 * all of them as stored. At runtime, Awake initializes each stored panel and registers it with
 * UIEventManger, doing the registration those marks stop the panels from doing themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEventPanelHelp : MonoBehaviour
{
    [SerializeField]
    private List<UIEventPanel> storePool = new List<UIEventPanel>();

    private void Awake()
    {
        foreach (var panel in storePool)
        {
            panel.Initialize();
            UIEventManger.Instance.RegisterPanel(panel.panelName, panel);
        }
    }

    [ContextMenu("Store")]
    private void StoreUIPanels()
    {
        // Passing true includes inactive panels and elements.
        var panels = this.GetComponentsInChildren<UIEventPanel>(true);
        this.storePool.Clear();
        this.storePool.AddRange(panels);

        foreach (var panel in storePool)
        {
            var uiElements = panel.GetComponentsInChildren<UIEventElement>(true);
            panel.storePool.Clear();
            panel.storePool.AddRange(uiElements);
            foreach (var element in uiElements)
            {
                element.storeMark = true;
            }
            panel.storeMark = true;
        }
    }
}
