/*
 * Counts down and then hands the object bound through OMH2BindObject to its Destroy, passing the
 * chosen destroy flag. Update re-arms the countdown with the last time and flag whenever m_active
 * is false, so a component still updating after a destroy starts counting again.
 */
using UnityEngine;

namespace TALTATOR
{
    class TimeAutoDestroy : MonoBehaviour
    {
        private bool m_destroy = true;
        private bool m_active = true;
        private float m_time = 1f;

        public void TimeDestroy(float time, bool destroy)
        {
            m_active = true;
            m_time = time;
            m_destroy = destroy;
            CancelInvoke();
            Invoke("Destroy", time);
        }

        /// <summary>
        /// Reuses the stored time, 1 second by default, and the last destroy flag.
        /// </summary>
        public void TimeDestroy()
        {
            m_active = true;
            CancelInvoke();
            Invoke("Destroy", m_time);
        }

        void Destroy()
        {
            CancelInvoke("Destroy");
            m_active = false;
            OMH2BindObject bindObject = this.gameObject.GetComponent<OMH2BindObject>();
            OMH2Object obj = bindObject.GetObject();
            obj.Destroy(m_destroy);
        }

        public void Destroy(OMH2Object obj)
        {
            m_active = false;
            CancelInvoke("Destroy");
            obj.Destroy(false);
        }

        public void Update()
        {
            if (!m_active)
            {
                m_active = true;
                this.TimeDestroy(m_time, m_destroy);
            }
        }
    }
}
