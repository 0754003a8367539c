/*
 * Drives a buff icon's Slider to show how much of the buff's duration remains. The Buff setter
 * must be called before the first Update.
 */
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIBuffIconProgress : MonoBehaviour
    {
        private Buff m_buff;
        private Slider m_slider;

        private void Awake()
        {
            m_slider = gameObject.GetComponent<Slider>();
        }

        #region Public Function

        public Buff Buff
        {
            set { m_buff = value; }
        }
    
        #endregion

        private void Update()
        {
            // A timer of 3 with a duration of 10 gives 0.7.
            m_slider.value = 1.0f - m_buff.GetTimer()/m_buff.GetDuration();
        }
    }
}
