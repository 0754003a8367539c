using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Trigger component for skill hitboxes. It hits a target on entry, then again every interval
    /// seconds while the target stays inside.
    /// </summary>
    public class HeroSkillAttackCollider : MonoBehaviour
    {
        [HideInInspector]
        public GameObject belong;

        [HideInInspector]
        public float interval;

        [HideInInspector]
        public HitInfo hitInfo;

        private Character m_sourcePlayer;

        private float m_timer;

        private Collider m_Collider;

        GameObject m_gameObject;
        Transform m_transform;

        public HeroSkillAttackCollider()
        {
        }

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

                // The 2D path builds its hit from the source player and sets hitPoint to the
                // player's position. It needs SetSourcePlayer to have been called; the 3D paths
                // use the public hitInfo field instead.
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
            // An interval of zero turns off repeat hits, leaving only the entry hit.
            if(interval == 0)
            return;
            
            // One timer is shared by every collider inside the trigger and accumulates once per
            // OnTriggerStay call for each. With several targets it fills faster, and only the
            // collider that crosses the threshold gets hit.
            m_timer += Time.deltaTime;
            if (m_timer >= interval)
            {
                m_timer = 0;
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
