/*
 * Keeps a registry, surviving scene loads, that maps panel names to UIEventPanel instances. Panels
 * add themselves on Awake and remove themselves in OnDestroy, and the first panel registered under
 * a name is the one kept. ResetPanel hides every registered panel through its CanvasGroup without
 * deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEventManger : MonoBehaviour
{
    GameObject canvas;

    private static UIEventManger m_instance = null;
    /// <summary>
    /// Keyed by panelName; 16 is only the starting capacity.
    /// </summary>
    Dictionary<string, UIEventPanel> m_panel = new Dictionary<string, UIEventPanel>(16);
    public string current_panel { get; set; }

    public string before_panel { get; set; }

    public string NextScene { get; set; }

    public static UIEventManger Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "UIEventManger";
                m_instance = obj.AddComponent<UIEventManger>();
                DontDestroyOnLoad(obj);
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name, whereas GetUIEventPanel logs and returns
    /// null.
    /// </summary>
    public UIEventPanel this[string index]
    {
        get { return m_panel[index]; }
    }

    public void ResetPanel()
    {
        foreach (var pair in m_panel)
        {
            // Each registered panel needs a CanvasGroup; alpha 0 with interaction and raycasts off
            // hides it while it stays active.
            var cg = pair.Value.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }
    }

    public void RegisterPanel(string key, UIEventPanel obj)
    {
        // Duplicate keys are ignored, so a later panel with the same name is not stored.
        if (!m_panel.ContainsKey(key))
        {
            m_panel.Add(key, obj);
        }

    }
    public void UnRegisterPanel(string key)
    {
        m_panel.Remove(key);
    }

    public void UnRegisterAll()
    {
        m_panel.Clear();
    }

    public UIEventPanel GetUIEventPanel(string key)
    {
        if (m_panel.ContainsKey(key))
        {
            return m_panel[key];
        }
        else
        {
            Debug.Log("not" + key);
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, so any change a caller makes alters the registry itself.
    /// </summary>
    public Dictionary<string, UIEventPanel> GetUIEventPanel()
    {
        return m_panel;
    }
}
