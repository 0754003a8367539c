/*
 * Holds a skill trigger collider that hits the objects entering it and, with a non-zero interval,
 * keeps hitting them while they stay inside. Awake caches the collider, game object and transform
 * that the skill classes fetch through the getters. For 3D triggers each entering collider is hit
 * at once with the public hitInfo and then gets its own timer in m_timers; the 2D enter handler
 * instead asks the source player for its hit info and uses the player's position as the hit point.
 * Every target is resolved through its OMH2BindObject component, and objects without one are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    public class HeroSkillAttackCollider : MonoBehaviour
    {
        [HideInInspector]
        public GameObject belong;

        [HideInInspector]
        public float interval;

        [HideInInspector]
        public HitInfo hitInfo;

        private Character m_sourcePlayer;

        /// <summary>
        /// Seconds each collider has spent inside the trigger since its last hit.
        /// </summary>
        private Dictionary<Collider, float> m_timers = new Dictionary<Collider, float>();

        private Collider m_Collider;

        GameObject m_gameObject;
        Transform m_transform;

        public HeroSkillAttackCollider()
        {
        }

        /// <summary>
        /// Caching here means GetCollider, GetGameObject and GetTransform return null until Awake
        /// has run.
        /// </summary>
        void Awake()
        {
            m_Collider = gameObject.GetComponent<Collider>();

            m_gameObject = gameObject;
            m_transform = transform;
        }

        public void Start()
        {
        }

        public GameObject GetGameObject()
        {
            return m_gameObject;
        }

        public Transform GetTransform()
        {
            return m_transform;
        }

        public void SetSourcePlayer(Character player)
        {
            m_sourcePlayer = player;
        }

        public Collider GetCollider()
        {
            return m_Collider;
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            OMH2BindObject bindobj = other.gameObject.GetComponent<OMH2BindObject>();
            if (bindobj != null)
            {
                OMH2ActiveObject target = bindobj.GetObject() as OMH2ActiveObject;

                // SetSourcePlayer must have been called first, since the hit info and hit point
                // come from that player.
                HitInfo hit = m_sourcePlayer.GetHitInfo();
                hit.hitPoint = m_sourcePlayer.GetTransform().position;

                HitResultInfo hitTip = target.OnHit(hit);
                if (hitTip.isHit)
                {
                }
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            // Entering resets that collider's timer, so a target that leaves and enters again is
            // hit at once and then timed afresh.
            m_timers[other] = 0f;
            OMH2BindObject bindobj = other.gameObject.GetComponent<OMH2BindObject>();
            if (bindobj != null)
            {
                OMH2ActiveObject target = bindobj.GetObject() as OMH2ActiveObject;
                HitResultInfo hitTip = target.OnHit(hitInfo);
                if (hitTip.isHit)
                {
                }
            }
        }

        public void OnTriggerStay(Collider other)
        {
            // An interval of zero turns the repeat hits off; only the hit on entry happens.
            if(interval == 0)
            return;
            
            // Each collider inside the trigger keeps its own timer, so every target
            // is hit once per interval.
            float timer;
            m_timers.TryGetValue(other, out timer);
            timer += Time.deltaTime;
            m_timers[other] = timer;
            // With an interval of 0.5, a target is hit on entry and then about every 0.5 seconds
            // while it stays inside.
            if (timer >= interval)
            {
                m_timers[other] = 0f;
                OMH2BindObject bindobj = other.gameObject.GetComponent<OMH2BindObject>();
                if (bindobj != null)
                {
                    OMH2ActiveObject target = bindobj.GetObject() as OMH2ActiveObject;
                    HitResultInfo hitTip = target.OnHit(hitInfo);
                    if (hitTip.isHit)
                    {
                    }
                }
            }
        }

        public void OnTriggerExit2D(Collider2D other)
        {
        }

        public void OnTriggerStay2D(Collider2D other)
        {
        }
    }
}
