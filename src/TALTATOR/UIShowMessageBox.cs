/*
 * Shows a short text message that stays for m_duration seconds and then fades out over one second.
 * The first Awake stores the static instance and hides the object. Each Show method sets the text,
 * resets the timer and turns the object on. Update first counts the display time, then reuses the
 * same timer for the fade, and at the end it turns the object off and restores the text color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    internal class UIShowMessageBox : MonoBehaviour
    {
        private float m_duration = 3f;
        private static UIShowMessageBox s_instace;
        public Image bg;
        public Text contentText;
        private float m_timer;
        private bool m_bShowMessage = false;
        private GameObject m_gameObject;
        private Transform m_transform;
        private Color m_currColor;
        private Color m_originalColor;
        private bool m_fadeDisable = false;
        private LocalizationControl m_localControl;

        private void Awake()
        {
            // The first instance to wake becomes Instance, and later ones do not replace it.
            if (s_instace == null)
            {
                s_instace = this;
            }
            m_gameObject = gameObject;
            m_transform = transform;
            // The color the text has in the scene becomes the default for the fade and for
            // restoring afterwards.
            m_originalColor = contentText.color;
            m_localControl = contentText.GetComponent<LocalizationControl>();
            // Starts hidden, and Update only runs while the object is active, so the timers
            // advance only while a message is shown.
            m_gameObject.SetActive(false);
        }

        private void Update()
        {
            if (m_bShowMessage)
            {
                m_timer += Time.deltaTime;
                if (m_timer >= m_duration)
                {
                    // The timer goes back to 0 so the same field measures the fade phase.
                    m_timer = 0f;
                    m_bShowMessage = false;
                    m_fadeDisable = true;
                }
            }

            if (m_fadeDisable)
            {
                m_timer += Time.deltaTime;
                // The Lerp factor is the timer in seconds, so the fade lasts one second. At 0.5 s
                // the alpha is half of m_originalColor's alpha, using the text's current RGB.
                contentText.color = Color.Lerp(m_originalColor, new Color(contentText.color.r, contentText.color.g, contentText.color.b, 0), m_timer);
                if (m_timer >= 1f)
                {
                    m_fadeDisable = false;
                    m_gameObject.SetActive(false);
                    // Restoring the color lets the next message start fully opaque.
                    contentText.color = m_originalColor;
                }
            }
        }

        public static UIShowMessageBox Instance
        {
            get
            {
                return s_instace;
            }
        }

        public void ShowMessage(string message, Color color)
        {
            // The given color is stored as m_originalColor, which the fade starts from and is
            // restored to when it ends.
            m_originalColor = color;
            ShowMessage(message);
        }
        public void ShowMessage(string message)
        {
            contentText.text = message;
            m_bShowMessage = true;
            // Clearing the fade flag and timer means a new message that arrives mid-fade gets the
            // full display time again.
            m_fadeDisable = false;
            m_timer = 0;
            m_gameObject.SetActive(true);
        }

        /// <summary>
        /// 本地化提示信息
        /// </summary>
        public void ShowMessageWithLcalization(string key, params object[] args)
        {
            
            m_gameObject.SetActive(true);
            m_localControl.SetText(key, args);
            // The color is read back after the localized text is set, so the fade starts from
            // whatever color the text has at that point.
            m_originalColor = contentText.color;
            m_bShowMessage = true;
            m_fadeDisable = false;
            m_timer = 0;

        }

        public void ShowBombingAlert()
        {
            m_gameObject.SetActive(true);
            // A fixed localization key, shown with the same start sequence as
            // ShowMessageWithLcalization.
            string key = "bat_screenwarning_0001";
            m_localControl.SetText(key);
            m_originalColor = contentText.color;
            m_bShowMessage = true;
            m_fadeDisable = false;
            m_timer = 0;
        }

        public void ShowRadiateAlert()
        {
            m_gameObject.SetActive(true);
            // Same sequence as ShowBombingAlert, with a different key.
            string key = "bat_screenwarning_0002";
            m_localControl.SetText(key);
            m_originalColor = contentText.color;
            m_bShowMessage = true;
            m_fadeDisable = false;
            m_timer = 0;
        }

        
    }

}
