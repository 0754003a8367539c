/*
 * A skill that hits every target in the configured area with hitInfo on each release update where
 * the owner's skillHit flag is set. It also plays every registered effect on each target. Effects
 * are registered beforehand with AddEffect, and the release phase reports done after one update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
	public class HeroSkillAreaBuff : HeroSkill
	{
		private float m_duration;
		private float m_timer;
        private float m_distance;

        List<Defined.EFFECT_TYPE> m_effectType;
        List<float> m_effectTime;

		public HeroSkillAreaBuff(HeroSkillManager manager, Defined.SkillType type) : base(manager, type){
	        this.type = type;
			m_manager = manager;
            m_effectType = new List<Defined.EFFECT_TYPE>();
            m_effectTime = new List<float>();
		}

        /// <summary>
        /// The two lists stay parallel: index i pairs an effect type with its play time.
        /// </summary>
        public void AddEffect(Defined.EFFECT_TYPE effectType, float effectTime)
        {
            m_effectType.Add(effectType);
            m_effectTime.Add(effectTime);
        }
        
		public override bool OnReleaseEnter()
		{
			bool ret = base.OnReleaseEnter ();
            ret = false;
            m_duration = -1;
            m_timer= m_duration = 0.2f; // 范围作用时间不影响技能
            return ret;
		}

		public override bool OnReleaseUpdate(float deltaTime)
		{
			bool ret = base.OnReleaseUpdate (deltaTime);
			Character ch = m_manager.GetCharacter ();

            DataConf.Conf_SkillData sd = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            // Clearing skillHit means each time the flag is set produces exactly one round of
            // hits.
            if (ch.skillHit)
            {
                ch.skillHit = false;

                OMH2ActiveObject[] targets = null;
                // TargetArea gathers enemies around skillPosition, and SelfArea gathers allies
                // around the owner, both using targetArea[0] as the range. Any other target type
                // hits nothing.
                if (sd.targetType == Defined.TargetType.TargetArea)
                    targets = ch.GetEnemiesInRange(ch.skillPosition, sd.targetArea[0]);
                else if (sd.targetType == Defined.TargetType.SelfArea)
                    targets = ch.GetAlliansInRange(ch.GetTransform().position, sd.targetArea[0]);

                if (targets != null)
                {
                    foreach (OMH2ActiveObject target in targets)
                    {
                        if(target != null)
                        {
                            for(int i = 0; i < m_effectType.Count; i++)
                            {
                                // Effects are parented to the target's transform and placed at its
                                // effectPoint.
                                GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_effectType[i], target.effectPoint.position, m_effectTime[i], target.GetTransform());
                                effect.transform.position = target.effectPoint.position;
                            }
                            target.OnHit(hitInfo);
                        }
                    }
                }
            }
            ret = true;
            return ret;
        }
	}
}
