/*
 * Blinks the character to just behind its skill target. OnReleaseUpdate runs only when skillTarget
 * is a Character: it puts the caster one unit behind that target, against the target's forward
 * direction, and turns the caster to face the same way as the target. When there is no such target
 * nothing moves. It returns true on every call.
 */
using UnityEngine;

namespace TALTATOR
{
    public class HeroSkillBlinkToCharacter : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private float m_distance;

        private EffectBase m_effect;

        public HeroSkillBlinkToCharacter(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            this.type = type;
            this.m_manager = manager;
        }

        public void SetEffect(EffectBase effect)
        {
            m_effect = effect;
        }

        public override bool OnReleaseEnter()
        {
            bool ret = base.OnReleaseEnter();
            m_duration = -1;
            m_timer = m_duration = 0.2f;

            ret = false;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            Character character = m_manager.GetCharacter();
            // A target that is not a Character gives null here, so the caster stays where it is.
            Character target = character.skillTarget as Character;
            if (target != null)
            {
                Transform targetTransform = target.GetTransform();
                Transform selfTransform = character.GetTransform();

                Vector3 targetPos = targetTransform.position;
                Vector3 targetFacingDir = targetTransform.forward;

                Vector3 selfPosBefore = selfTransform.position;
                Vector3 selfFacingDir = targetTransform.forward;

                // Transform.forward is a unit vector, so the caster ends up exactly one unit
                // behind the target.
                selfTransform.position = targetPos - targetFacingDir;
                selfTransform.forward = targetFacingDir;
            }

            ret = true;
            return ret;
        }
    }
}
