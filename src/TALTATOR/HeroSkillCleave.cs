/*
 * Runs a leaping cleave that jumps toward the skill position and then strikes a target found where
 * it lands. OnReleaseEnter sets the direction, moves the landing point 1.5 units back toward the
 * caster, measures the horizontal distance to it, and turns off gravity and the shadow model.
 * OnReleaseUpdate counts a 0.2 second timer down while moving the character up and forward; when
 * it runs out it turns gravity back on, switches to the SkillEnd state, locks the first enemy hit
 * by a short ray ahead, and puts the character back at height 0. OnEndUpdate hits that locked
 * target once skillHit is set.
 */
using UnityEngine;

namespace TALTATOR
{
    // 砍杀
    public class HeroSkillCleave : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private float m_distance;

        public HeroSkillCleave(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            this.type = type;
            this.m_manager = manager;
        }

        public override bool OnReleaseEnter()
        {
            bool ret = base.OnReleaseEnter();
            m_duration = -1;
            // Both timer and duration start at 0.2 seconds; the timer counts down to zero in
            // OnReleaseUpdate.
            m_timer = m_duration = 0.2f;

            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            Vector3 skillPosition = m_manager.GetCharacter().skillPosition;
            Vector3 curPosition = m_manager.GetCharacter().GetTransform().position;
            Vector3 direction = skillPosition - curPosition;
            if (direction == Vector3.zero)
            {
                direction = Vector3.right;
                m_manager.GetCharacter().skillDistance = data.range;
            }
            m_manager.GetCharacter().FaceToDirection(direction);

            m_manager.GetCharacter().skillDirection = direction;
            // Stops 1.5 units short of the aimed point, e.g. a caster at (0,0,0) aiming at (5,0,0)
            // lands at (3.5,0,0) and the distance below becomes 3.5.
            m_manager.GetCharacter().skillPosition += m_manager.GetCharacter().skillDirection.normalized * -1 * 1.5f;
            // Only x and z count, so the height of the skill position does not change the leap
            // length.
            m_manager.GetCharacter().skillDistance = m_distance = (new Vector2(
                m_manager.GetCharacter().skillPosition.x - m_manager.GetCharacter().GetTransform().position.x,
                m_manager.GetCharacter().skillPosition.z - m_manager.GetCharacter().GetTransform().position.z)).magnitude;
            Rigidbody body = m_manager.GetCharacter().GetGameObject().GetComponent<Rigidbody>();
            if (body != null)
            {
                // Gravity is turned off so it does not pull against the upward movement during the
                // leap.
                body.useGravity = false;
            }
            if (m_manager.GetCharacter().shadowModel != null)
            {
                m_manager.GetCharacter().shadowModel.SetActive(false);
            }

            ret = false;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            float speedY = 20;

            // The horizontal speed covers the whole distance in 0.2 seconds, e.g. 3.5 / 0.2 = 17.5
            // units per second.
            float speedSky = m_manager.GetCharacter().skillDistance / m_duration;
            m_timer -= deltaTime;
            if (m_timer <= 0)
            {
                Rigidbody body = m_manager.GetCharacter().GetGameObject().GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.useGravity = true;
                }
                m_manager.GetCharacter().ChangeAIState("SkillEnd", true);

                // The ray starts half a unit above the character and reaches one unit along the
                // skill direction, checking only enemy layers.
                RaycastHit[] hits = Physics.RaycastAll(m_manager.GetCharacter().GetTransform().position + new Vector3(0, 0.5f, 0), m_manager.GetCharacter().skillDirection, 1, m_manager.GetCharacter().GetEnemyLayerMask());

                if (hits != null && hits.Length > 0)
                {
                    OMH2BindObject target = hits[0].collider.GetComponent<OMH2BindObject>();
                    Character targetCharacter = target.GetObject() as Character;

                    m_manager.GetCharacter().lockedTarget = targetCharacter;
                }

                {
                    var pos = m_manager.GetCharacter().GetTransform().position;
                    // The height is reset to 0 so the character finishes on the ground whatever
                    // height the leap reached.
                    m_manager.GetCharacter().GetTransform().position = new Vector3(pos.x, 0, pos.z);
                }
                return true;
            }


            Vector3 dir = m_manager.GetCharacter().skillDirection;
            // The vertical speed of 20 lifts the character by about 4 units over the 0.2 second
            // leap.
            m_manager.GetCharacter().GetTransform().Translate(new Vector3(dir.normalized.x * speedSky, speedY, dir.normalized.z * speedSky) * deltaTime, Space.World);
            ret = false;

            return ret;
        }

        public override bool OnEndUpdate(float deltaTime)
        {
            bool ret = base.OnEndUpdate(deltaTime);
            Character self = m_manager.GetCharacter();
            if (self.skillHit)
            {
                self.skillHit = false;

                if (self.lockedTarget != null)
                {
                    self.lockedTarget.OnHit(self.GetHitInfo());
                }
            }
            ret = true;
            return ret;
        }
    }
}
