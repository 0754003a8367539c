/*
 * Heals living allies around the skill position, and can also size a sphere collider for the skill
 * area. OnReleaseEnter reads the duration from the skill data and, when a collider has been set,
 * copies the hit interval into it and sets the sphere's radius. OnReleaseUpdate waits for the
 * character's skillHit flag, clears it, starts the optional effect at the skill position, and only
 * when the configured duration is zero or less heals each living ally in range and adds the buffs
 * from hitInfo. Whatever happens, OnReleaseUpdate returns true.
 */
using UnityEngine;

namespace TALTATOR
{
    public class HeroSkillAreaHeal : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private EffectBase m_effect;
        private HeroSkillAttackCollider m_hsCollider;

        public HeroSkillAreaHeal(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            this.type = type;
            this.m_manager = manager;

            // A duration of zero selects the direct heal in OnReleaseUpdate.
            m_duration = 0;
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

            // The duration is read again on each release, so a non-zero value in the data turns
            // off the direct heal for that cast.
            m_duration = data.duration;

            if (m_hsCollider != null)
            {
                m_hsCollider.interval = data.interval;

                SphereCollider collider = m_hsCollider.GetCollider() as SphereCollider;
                // targetArea.x is used as a diameter, e.g. 6 gives a radius of 3.
                collider.radius = data.targetArea.x / 2;
            }

            ret = false;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            Character character = m_manager.GetCharacter();
            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            if (character.skillHit)
            {
                character.skillHit = false;

                if (m_effect != null)
                {
                    m_effect.GetTransform().position = character.skillPosition;
                    m_effect.StartEmit();
                }

                // The direct heal runs only for a duration of zero or less.
                if (m_duration <= 0)
                {
                    OMH2ActiveObject[] targets = character.GetAlliansInRange(character.skillPosition, character.heroSkillManager.GetCurrentSkillData().targetArea.x);
                    if (targets != null)
                    {
                        int count = targets.Length;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                Character target = (Character)targets[i];
                                // Dead allies get neither the heal nor the buffs.
                                if(target.Alive())
                                {
                                // The cast truncates toward zero, so a value of 12.7 heals 12.
                                int healValue = (int)data.value;

                                // heal
                                if (Util.s_offlineMode)
                                {
                                    target.hp += healValue;
                                }
                                else
                                {
                                    if (character.isLocalPlayer)
                                    {
                                    }
                                }
                                IBuffManager buffManager = target.GetBuffManager();
                                for (int j = 0, jmax = hitInfo.buffs.Count; j < jmax; j++)
                                {
                                    buffManager.AddBuff(hitInfo.buffs[j]);
                                }
                                }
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
