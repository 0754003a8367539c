/*
 * Runs a dash skill that moves the character in a straight line at the configured speed until it
 * has covered the configured range. OnReleaseEnter picks the direction, derives the dash duration,
 * attaches and starts the optional effect, and switches on the damage collider. OnReleaseUpdate
 * moves the character each frame and returns true once the timer reaches that duration.
 * OnReleaseExit turns the collider and effect off again, so SetCollider must be called before the
 * skill is released.
 */
using UnityEngine;

namespace TALTATOR
{
    public class HeroSkillDash : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private EffectBase m_effect;
        private HeroSkillAttackCollider m_hsCollider;
        
        public HeroSkillDash(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            this.type = type;
            this.m_manager = manager;

        }

        public void SetEffect(EffectBase effect)
        {
            m_effect = effect;
        }

        public void SetCollider(HeroSkillAttackCollider hsCollider)
        {
            m_hsCollider = hsCollider;
        }

        public override bool OnReleaseEnter()
        {
            bool ret = base.OnReleaseEnter();

            Character character = m_manager.GetCharacter();

            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            // The character's skillDirection is used as given; a zero vector falls back to
            // Vector3.right so that the movement and the duration are never zero.
            Vector3 direction = m_manager.GetCharacter().skillDirection;

            if (direction == Vector3.zero)
            {
                direction = Vector3.right;
            }
            m_manager.GetCharacter().FaceToDirection(direction);

            m_manager.GetCharacter().skillDirection = direction;
            m_manager.GetCharacter().skillDistance = data.range;

            // Duration is the time needed to cover the range at the configured speed, e.g. range 6
            // and speed 12 give 0.5 seconds.
            m_duration = m_manager.GetCharacter().skillDistance / data.speed;
            m_timer = 0;

            if (m_effect != null)
            {
                m_effect.GetTransform().position = character.GetTransform().position;
                m_effect.GetTransform().forward = direction;
                // Parenting the effect to the character makes it travel along with the dash.
                m_effect.transform.parent = character.GetTransform();
                m_effect.StartEmit();
            }

            m_hsCollider.GetGameObject().SetActive(true);
            BoxCollider collider = m_hsCollider.GetCollider() as BoxCollider;
            // The box keeps its current height and takes its width and depth from targetArea.y.
            collider.size = new Vector3(data.targetArea.y, collider.size.y, data.targetArea.y);


            ret = true;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            ret = false;

            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            // Moves the character speed × deltaTime units per frame in world space, so that
            // movement ends close to the range when the timer expires.
            m_manager.GetCharacter().GetTransform().Translate(m_manager.GetCharacter().skillDirection.normalized * data.speed * deltaTime, Space.World);

            // The Vector3 converts to a Vector2 here, so only its x and y components count; a
            // direction of (-1, 0, 0) gives 180 degrees and flips the sprite.
            float angle = Vector2.Angle(Vector2.right, m_manager.GetCharacter().skillDirection);

            m_manager.GetCharacter().FlipX = angle > 90;

            m_timer += deltaTime;
            if (m_timer >= m_duration)
            {
                ret = true;
            }

            return ret;
        }

        public override bool OnReleaseExit()
        {
            bool ret = base.OnReleaseExit();

            m_hsCollider.GetGameObject().SetActive(false);
            if (m_effect != null)
            {
                m_effect.StopEmit();
            }
            ret = true;
            return ret;
        }
    }
}
