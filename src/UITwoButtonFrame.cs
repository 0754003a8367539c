/*
 * Two-button variant in which OK, cancel and exit all close the frame: OK raises m_buttonOk first,
 * and the other two raise m_buttonCancel. Its SetData sets only the body text, alignment and
 * title, and leaves buttonText and okExit unused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITwoButtonFrame : UIOneButtonFrame
{
    public GameObject m_ButtonCancel;

    /// <summary>
    /// Overridden so that this class's handlers, not the base ones, are subscribed; cancel and exit
    /// share one handler.
    /// </summary>
    public override void SetEvent()
    {
        var buttonOk = m_ButtonOk.GetComponent<UIEventButton>();
        buttonOk.onButtonClick += OnButtonOk;

        var buttonCancle = m_ButtonCancel.GetComponent<UIEventButton>();
        buttonCancle.onButtonClick += OnButtonCancel;

        var buttonExit = m_ButtonExit.GetComponent<UIEventButton>();
        buttonExit.onButtonClick += OnButtonCancel;
    }

    void OnButtonOk(GameObject obj)
    {
        if (m_buttonOk != null)
        {
            m_buttonOk(this.gameObject);
        }

        Close();
        Debug.Log("OnButtonCancel");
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

    public override void SetData(UIFrameData data)
    {
        var text = m_Text.GetComponent<LocalizationControl>();
        text.SetText(data.text);
        var text1 = m_Text.GetComponent<Text>();
        text1.alignment = data.textAnchor;

        // The title is always set, even when it is empty.
        text = m_TitleText.GetComponent<LocalizationControl>();
        text.SetText(data.title);
    }
}
