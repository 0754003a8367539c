/*
 * Deals damage along the direction the character faces. OnReleaseEnter falls back to the current
 * facing when no skill direction is set and turns the character that way. On the update where
 * skillHit is set, OnReleaseUpdate clears the flag, places the optional effect at the character
 * pointing along the skill direction, and sweeps a sphere forward to hit every enemy it touches
 * with hitInfo. It returns true on every call.
 */
using UnityEngine;

namespace TALTATOR
{
    //朝指定方向范围伤害
    public class HeroSkillDirectionDamage : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private EffectBase m_effect;

        public HeroSkillDirectionDamage(HeroSkillManager manager, Defined.SkillType type)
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

            if (m_manager.GetCharacter().skillDirection == Vector3.zero)
                m_manager.GetCharacter().skillDirection = m_manager.GetCharacter().FaceDirection;
            m_manager.GetCharacter().FaceToDirection(m_manager.GetCharacter().skillDirection);

            ret = false;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            Character character = m_manager.GetCharacter();
            if (character.skillHit)
            {
                character.skillHit = false;
                if (m_effect != null)
                {
                    m_effect.GetTransform().position = character.GetTransform().position;
                    m_effect.GetTransform().forward = character.skillDirection;
                    // Parenting the effect to the shared effect root keeps it in place instead of
                    // following the character.
                    m_effect.GetTransform().parent = BattleBufferManager.s_effectObjectRoot.transform;
                    m_effect.StartEmit();
                }

                int layerMask = character.GetEnemyLayerMask();

                // Sweeps a sphere of radius targetArea.y / 2 for targetArea.x units along the
                // facing; targetArea (8, 2) covers a strip 2 units wide and 8 long, limited to
                // enemy layers.
                RaycastHit[] hits = Physics.SphereCastAll(character.GetTransform().position, character.heroSkillManager.GetCurrentSkillData().targetArea.y / 2, character.FaceDirection.normalized, character.heroSkillManager.GetCurrentSkillData().targetArea.x, layerMask);
                int count = hits.Length;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        OMH2BindObject target = hits[i].collider.gameObject.GetComponent<OMH2BindObject>();
                        // Colliders without an OMH2BindObject component are skipped.
                        if (target != null)
                        {
                            Character targetCharacter = target.GetObject() as Character;
                            if (targetCharacter.OnHit(hitInfo).isHit)
                            {
                            }
                        }
                    }
                }
            }


            ret = true;
            return ret;
        }
    }
}
