/*
 * Shows the iceberg skill effect at the front player's position. It plays a background and a
 * foreground Spine animation once each and hides the object after m_time seconds. SkillManager
 * activates it and then calls SetIceberg.
 */
using UnityEngine;
using Spine.Unity;

namespace TALTATOR
{
    public class Iceberg:MonoBehaviour
    {
        enum Phase
        {
            Fly,
            Hit
        }

        Phase m_phase;
        public SkeletonAnimation m_animIceBg;
        public SkeletonAnimation m_animIce;

        public string animIceBgName;
        public string animIceName;

        public OMH2ActiveObject.Clique clique;

        float m_timer;
        public float m_time = 3.067f;

        void Awake ()
        {
        }

        public void SetIceberg()
        {
            transform.position = GameBattle.Instance.theFrontPlayer.GetTransform().position;
            // Player-clique icebergs keep the identity rotation; any other clique gets the
            // y-rotated one.
            if (clique == OMH2ActiveObject.Clique.Player)
            {
                transform.rotation = new Quaternion(0, 0, 0, 1);
            }
            else
            {
                transform.rotation = new Quaternion(0, 180, 0, 1);
            }
            m_animIceBg.skeleton.SetToSetupPose();
            m_animIceBg.state.SetAnimation(0, animIceBgName,false);
            m_animIce.skeleton.SetToSetupPose();
            m_animIce.state.SetAnimation(0, animIceName, false);
            // m_time (3.067 s by default) sets when the object hides, independent of the
            // animations' own length.
            Invoke("DisAble",m_time);
        }

        void DisAble()
        {
            gameObject.SetActive(false);
        }
    }
}
