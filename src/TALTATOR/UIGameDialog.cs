/*
 * Wraps one dialog frame. Awake finds the LocalizationControl on the child named Text, and Display
 * hands it a localization key. The dialog manager fills in the GameObject property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIGameDialog : MonoBehaviour
    {
        private LocalizationControl m_localText;

        private GameObject m_gameObject;

        private void Awake()
        {
            m_localText = this.transform.Find("Text").GetComponent<LocalizationControl>();
        }

        public GameObject GameObject
        {
            set
            {
                m_gameObject = value;
            }

            get
            {
                return m_gameObject;
            }
        }

        public void Display(string strKey)
        {
            m_localText.SetText(strKey);
        }
    }
}
