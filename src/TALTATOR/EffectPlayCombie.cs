/*
 * Plays three particle effects in sequence. PlayInOrder starts start and hides middle and end.
 * Once start is null or finished, Update starts middle. When time is not -1, after time seconds
 * Update hides middle, starts end and schedules Disable after end's duration, which hides end and
 * this object.
 */
namespace TALTATOR
{
    using UnityEngine;

    public class EffectPlayCombie : MonoBehaviour
    {
        // Member variable
        /////////////////////////////////////////////////
        private GameObject m_gameObject;
        private Transform m_transform;

        public EffectParticleControl start;
        public EffectParticleControl middle;
        public EffectParticleControl end;

        private float m_timer = 0;
        /// <summary>
        /// -1 disables the timeout, so middle keeps playing and end is never started from Update.
        /// </summary>
        public float time = -1;

        // Handle method
        /////////////////////////////////////////////////
        void Awake()
        {
            m_gameObject = gameObject;
            m_transform = transform;
        }

        // Use this for initialization
        void Start()
        {
            m_timer = 0;
        }

        public void PlayInOrder()
        {
            // Reset so a replay counts time afresh.
            m_timer = 0;

            if (start != null) {
                start.StartEmit();
            }
            if (middle != null) {
                middle.GetGameObject().SetActive(false);
            }
            if (end != null) {
                end.GetGameObject().SetActive(false);
            }
        }

        void Update()
        {
            // emitInOrder
            if (start == null || start.isFinish) {
                // Starts middle only while its isBegin is false.
                if (middle != null && !middle.isBegin) {
                    middle.StartEmit();
                }
                if (time != -1) {
                    // The timer advances only after start is gone or finished, so time is measured
                    // from that point.
                    m_timer += Time.deltaTime;
                    // The IsInvoking check stops the end phase from firing again each frame while
                    // Disable is pending. Example: time = 2 and end.duration = 1 disable the
                    // object about 3 seconds after start finishes.
                    if (m_timer >= time && !IsInvoking("Disable")) {
                        if (middle != null) {
                            middle.GetGameObject().SetActive(false);
                        }
                        if (end != null) {
                            end.StartEmit();
                        }
                        // time劣후 end.duration가 지나면 강제적으로 비활성
                        Invoke("Disable", end != null ? end.duration : 0f);
                    }
                }
            }
        }

        void Disable()
        {
            if (end != null) {
                end.GetGameObject().SetActive(false);
            }
            GetGameObject().SetActive(false);
        }

        // Get method
        public GameObject GetGameObject()
        {
            return m_gameObject;
        }

        public Transform GetTransform()
        {
            return m_transform;
        }
    }
}
