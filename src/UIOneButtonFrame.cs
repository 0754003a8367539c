/*
 * Runs a one-button dialog. SetEvent wires the OK and exit buttons, and SetData fills the
 * localized body, title and button text from a UIFrameData. Each click raises the matching
 * ItemEvent before any Close. OK closes the frame only when the data set okExit, while exit always
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIOneButtonFrame : UIPanelControl
{
    public GameObject m_TitleText;
    public GameObject m_Text;

    public GameObject m_ButtonOkText;
    public GameObject m_ButtonOk;
    public GameObject m_ButtonExit;
    public ItemEvent m_buttonOk;
    public ItemEvent m_buttonCancel;

    /// <summary>
    /// Copied by the last SetData; until then it is false, so OK leaves the frame open.
    /// </summary>
    private bool okExit = false;

    public override void SetEvent()
    {
        var buttonOk = m_ButtonOk.GetComponent<UIEventButton>();
        buttonOk.onButtonClick += OnButtonOk;

        var buttonCancle = m_ButtonExit.GetComponent<UIEventButton>();
        buttonCancle.onButtonClick += OnButtonCancel;
    }

    void OnButtonOk(GameObject obj)
    {
        if (m_buttonOk != null)
        {
            // The callback runs before Close is reached.
            m_buttonOk(this.gameObject);
        }
        if (okExit)
        {
            Close();
        }
        Debug.Log("OnButtonOk");
    }

    void OnButtonCancel(GameObject obj)
    {
        if (m_buttonCancel != null)
        {
            m_buttonCancel(this.gameObject);
        }
        Close();
        Debug.Log("OnButtonCancel");
    }

    public virtual void SetData(UIFrameData data)
    {
        var lctext = m_Text.GetComponent<LocalizationControl>();
        lctext.SetText(data.text, data.textdata);
        var text = m_Text.GetComponent<Text>();
        text.alignment = data.textAnchor;

        // An empty title hides the title object instead of showing a blank line; title must not be
        // null.
        if (!data.title.Equals(string.Empty))
        {
            m_TitleText.SetActive(true);
            lctext = m_TitleText.GetComponent<LocalizationControl>();
            lctext.SetText(data.title);
        }
        else
        {
            m_TitleText.SetActive(false);
        }

        lctext = m_ButtonOkText.GetComponent<LocalizationControl>();
        lctext.SetText(data.buttonText);

        this.okExit = data.okExit;
    }
}
