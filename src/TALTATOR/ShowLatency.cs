/*
 * Shows a latency value in the attached Text, tinted by threshold, and exposes the first instance
 * to wake through a static property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    class ShowLatency : MonoBehaviour
    {
        private Text textLatency;

        private static ShowLatency s_instance;

        private void Awake()
        {
            // Later instances keep their own Text but cannot be reached through Instance.
            if (s_instance == null) s_instance = this;
            this.textLatency = this.gameObject.GetComponent<Text>();
        }

        public static ShowLatency Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// Green below 45, yellow from 45 up to 99, red from 100; e.g. 60 shows yellow.
        /// </summary>
        public void SetLatency(int latency)
        {
            if (latency < 45)
            {
                this.textLatency.color = Color.green;
            }
            else if (latency >= 45 && latency < 100)
            {
                this.textLatency.color = Color.yellow;
            }
            else
            {
                this.textLatency.color = Color.red;
            }

            this.textLatency.text = latency.ToString();
        }
    }   
}
