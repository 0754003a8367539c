/*
 * Animates a pooled projectile that drops diagonally from just above the top of the screen onto a
 * world position, then plays an impact animation and hides itself. SetFireRain places it and
 * starts the DoFly coroutine. DoFly moves it for m_flyTime seconds and then calls DoHit, which
 * schedules DisAble for when the hit animation ends. The object must be active when SetFireRain
 * runs, because that call starts a coroutine.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

namespace TALTATOR
{
    public partial class FireRain:MonoBehaviour
    {
        enum Phase
        {
            Fly,
            Hit
        }

        Phase m_phase;

        SkeletonAnimation m_animation;

        float m_flySpeed;
        float m_timer;

        public string flyAnim = string.Empty;
        public string hitAnim = string.Empty;

        private float m_flyTime = 1;
        private float m_flyAngle = 30;

        void Awake ()
        {
            m_animation = gameObject.GetComponentInChildren<SkeletonAnimation>();
        }

        public void SetFireRain(Vector3 targetPos)
        {
            // A screen point 50 pixels above the top edge, converted to world space; only its y is
            // kept, paired with the target's x.
            Vector3 pos = GameBattle.Instance.GetCamera().ScreenToWorldPoint
                (new Vector3(0,Screen.height+50,0));
            pos = new Vector3(targetPos.x, pos.y, 0);
            float dy = pos.y - targetPos.y;
            // Moving the start left by dy times tan(30°) tilts the path 30 degrees from vertical;
            // for dy = 10 this gives dx ≈ 5.77.
            float dx = dy * Mathf.Tan(m_flyAngle * Mathf.Deg2Rad);
            transform.position = new Vector3(pos.x - dx, pos.y, pos.z);
            m_flyDir = (targetPos - transform.position);
            // Speed is path length divided by m_flyTime, so the projectile reaches the target when
            // the timer does.
            m_flySpeed = (transform.position - targetPos).magnitude / m_flyTime;
            transform.eulerAngles = new Vector3(0, 0, -60);

            m_animation.Skeleton.SetToSetupPose();
            m_animation.state.SetAnimation(0, this.flyAnim, true);

            m_timer = 0;
            StartCoroutine(DoFly());
        }

        IEnumerator DoFly()
        {
            while(m_timer < m_flyTime)
            {
                m_timer += Time.deltaTime;
                // Translate works in world space so the rotation does not change the path along
                // m_flyDir.
                transform.Translate(m_flyDir.normalized * m_flySpeed * Time.deltaTime, Space.World);
                // The hit is triggered from inside the loop on the frame the timer reaches
                // m_flyTime, so DoHit runs exactly once per flight.
                if (m_timer >= m_flyTime)
                {
                    DoHit();
                    yield break;
                }
                yield return 0;
            }
        }

        void DoHit()
        {
            transform.rotation = Quaternion.identity;
            m_animation.Skeleton.SetToSetupPose();
            m_animation.state.SetAnimation(0, this.hitAnim, false);
            // The hide is delayed until the hit animation's end time, so the impact plays fully
            // before the object is deactivated.
            Invoke("DisAble", m_animation.state.GetCurrent(0).AnimationEnd);
        }

        void DisAble()
        {
            gameObject.SetActive(false);
        }
    }
}
