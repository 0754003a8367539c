/*
 * A skill that deals damage with hitInfo to enemies around the owner's skillPosition during its
 * release phase, either once or at a configured interval over a configured duration.
 * OnReleaseEnter loads duration, interval and area from the skill config and resets the timers.
 * OnReleaseUpdate acts only on calls where skillHit is set, starting the optional effect there.
 */
using UnityEngine;

namespace TALTATOR
{
	public class HeroSkillAreaDamage : HeroSkill
	{
		private float m_duration;
		private float m_timer;
		private float m_elapsed;
        public bool needChannelSpell{get; set;}
		EffectBase m_effect = null;
        HeroSkillAttackCollider m_hsCollider;

		public HeroSkillAreaDamage(HeroSkillManager manager, Defined.SkillType type) : base(manager, type){
			this.type = type;
			m_manager = manager;
            m_duration = 0f;
            needChannelSpell = true;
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
			bool ret = base.OnReleaseEnter ();
			Character ch = m_manager.GetCharacter ();
            DataConf.Conf_SkillData sd = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            m_duration = sd.duration;
            if (m_hsCollider != null)
            {
                m_hsCollider.interval = sd.interval;
                // The collider must be a SphereCollider, and its radius is half of targetArea[0],
                // so 6 gives 3.
                SphereCollider sc = m_hsCollider.GetCollider() as SphereCollider;
                sc.radius = sd.targetArea[0] / 2;
            }

            m_timer = 0;
            m_elapsed = 0;
            ret = false;

			return ret;
		}

		public override bool OnReleaseUpdate(float deltaTime)
		{
			// When skillHit is not set, ret keeps the base value of true.
			bool ret = base.OnReleaseUpdate (deltaTime);
			Character ch = m_manager.GetCharacter ();
            DataConf.Conf_SkillData sd = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            // 持续施法
            if (ch.skillHit)
			{
                ch.skillHit = false;

				if (m_effect != null)
				{
					m_effect.GetTransform().position = ch.skillPosition;
					m_effect.StartEmit();
				}

				if (m_duration > 0)
                {
                    if (needChannelSpell)
                    {
                        // The timers advance only on calls where skillHit was set. For example,
                        // with interval 0.5, duration 2 and deltaTime 0.25, hits land on every
                        // second such call and the phase reports true on the eighth.
                        m_timer += deltaTime;
                        m_elapsed += deltaTime;
                        if (m_timer >= sd.interval)
                        {
                            m_timer = 0;
                            // 按照时间间隔造成技能伤害

                            OMH2ActiveObject[] targets = ch.GetEnemiesInRange(ch.skillPosition, ch.heroSkillManager.GetCurrentSkillData().targetArea.x);
                            if (targets != null)
                            {
                                int count = targets.Length;
                                if (count > 0)
                                {
                                    for (int i = 0; i < count; i++)
                                    {
                                        targets[i].OnHit(hitInfo);
                                    }
                                }
                            }
                        }
                        if (m_elapsed >= m_duration)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        // Without channelling, a positive duration ends the phase with no damage
                        // from this method.
                        ret = true;
                    }
                }
                else
                {
                    // 一次性施放
                    OMH2ActiveObject[] targets = ch.GetEnemiesInRange(ch.skillPosition, ch.heroSkillManager.GetCurrentSkillData().targetArea.x);
                    // A duration of 0 or less hits every enemy in range once and ends the phase.
                    if (targets != null)
                    {
                        int count = targets.Length;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                targets[i].OnHit(hitInfo);
                            }
                        }
                    }
                    ret = true;
                }
			}
			return ret;
		}
	}
}
