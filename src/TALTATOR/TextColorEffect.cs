/*
 * Makes a Text blink between two colors for a fixed time. PlayEffect resets the cycle, forces a
 * 0.2-second period and schedules Stop after m_time seconds. Update then lerps from the original
 * to the destination color over half a period and back over the other half. Stop restores the
 * original color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class TextColorEffect : MonoBehaviour
    {
        private bool m_run = false;

        public Color m_originalColor;
        public Color m_destColor;

        public float m_time;

        private float m_timer;
        public float m_period;
        private int m_flag = 0;
        private Text m_text;

        void Awake()
        {
            m_text = gameObject.GetComponent<Text>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_run) return;

            m_timer += Time.deltaTime;
            // Lerp clamps its factor to 0..1. With the 0.2-second period each half lasts 0.1 s, so
            // 0.05 s into the first half the color is midway between the two.
            if (m_flag == 0)
            {
                float r = Mathf.Lerp(m_originalColor.r, m_destColor.r, m_timer / (m_period / 2));
                float g = Mathf.Lerp(m_originalColor.g, m_destColor.g, m_timer / (m_period / 2));
                float b = Mathf.Lerp(m_originalColor.b, m_destColor.b, m_timer / (m_period / 2));
                float a = Mathf.Lerp(m_originalColor.a, m_destColor.a, m_timer / (m_period / 2));
                m_text.color = new Color(r, g, b, a);
            }
            else if (m_flag == 1)
            {
                float r = Mathf.Lerp(m_destColor.r, m_originalColor.r, m_timer / (m_period / 2));
                float g = Mathf.Lerp(m_destColor.g, m_originalColor.g, m_timer / (m_period / 2));
                float b = Mathf.Lerp(m_destColor.b, m_originalColor.b, m_timer / (m_period / 2));
                float a = Mathf.Lerp(m_destColor.a, m_originalColor.a, m_timer / (m_period / 2));
                m_text.color = new Color(r, g, b, a);
            }

            if (m_timer >= m_period / 2)
            {
                // Overshoot past the half period is discarded, and the flag flips so the next half
                // runs in the other direction.
                m_timer = 0;
                m_flag = m_flag == 0 ? 1 : 0;
            }
        }

        public void PlayEffect()
        {
            // Calls made while running are ignored, so they neither restart the cycle nor extend
            // the stop time.
            if (!m_run)
            {
                m_timer = 0;
                m_period = 0.2f;
                m_flag = 0;
                m_run = true;
                this.CancelInvoke("Stop");
                Invoke("Stop", m_time);
            }
        }

        public void Stop()
        {
            m_run = false;
            m_text.color = m_originalColor;
        }
    }
}
