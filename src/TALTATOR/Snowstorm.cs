/*
 * Plays a snowstorm effect at a given position and hides it after m_time seconds. While it is
 * active, any Character that enters its trigger is hit with the hit info of the character stored
 * in belong. The same handling runs for 2D and 3D trigger colliders.
 */
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
    public class Snowstorm : MonoBehaviour
    {
        public SkeletonAnimation m_animBg;
        public SkeletonAnimation m_anim;
        public Character belong;

        public string animBgName;
        public string animName;

        float m_timer;
        public float m_time = 3.067f;

        void Awake()
        {
        }

        public void SetSnowStorm(Vector3 postion)
        {
            transform.position = postion;
            m_animBg.skeleton.SetToSetupPose();
            m_animBg.state.SetAnimation(0, animBgName, false);
            m_anim.skeleton.SetToSetupPose();
            m_anim.state.SetAnimation(0, animName, false);
            // m_time (3.067 s by default) controls when the object hides, independent of the
            // animations' length.
            Invoke("DisAble", m_time);
        }

        void DisAble()
        {
            gameObject.SetActive(false);
        }

        public void OnTriggerEnter2D(Collider2D other)
        {            
            OMH2BindObject omh2BindObject = other.gameObject.GetComponent<OMH2BindObject>();
            if(omh2BindObject != null)
            {
                Character oc = omh2BindObject.GetObject() as Character;
                // Bound objects that are not Characters are ignored.
                if (oc == null) return;
                // belong must be set before any collider enters, because its hit info is read on
                // each entry.
                var hit = belong.GetHitInfo();
                var hr = oc.OnHit(hit);
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            // This is the 3D counterpart of the 2D handler above and behaves the same way.
            OMH2BindObject omh2BindObject = other.gameObject.GetComponent<OMH2BindObject>();
            if (omh2BindObject != null)
            {
                Character oc = omh2BindObject.GetObject() as Character;
                if (oc == null) return;
                var hit = belong.GetHitInfo();
                var hr = oc.OnHit(hit);
            }
        }
    }
}
