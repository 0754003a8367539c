/*
 * Extends the area damage skill with lists of effects to play at each skill phase: charge start,
 * ready start, release start, each hit during release, and end start. Each phase keeps two
 * parallel lists, one of effect types and one of durations, and the Add methods always append to
 * both so the same index refers to one effect. Each phase-enter override plays its effects at the
 * character's effect point and then runs the base behaviour. OnReleaseUpdate plays the hit effects
 * whenever the character's skillHit flag is set and ends the release phase after the configured
 * releaseTime.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TALTATOR
{
    public class HeroSkillAreaDamageMultiEffects : HeroSkillAreaDamage
    {
        /// <summary>
        /// Type and duration lists are paired by index; the Add methods below are the only places
        /// that fill them.
        /// </summary>
        private List<Defined.EFFECT_TYPE> m_chargeEnterEffectsType;
        private List<float> m_chargeEnterEffectsDuration;

        private List<Defined.EFFECT_TYPE> m_readyEnterEffectsType;
        private List<float> m_readyEnterEffectsDuration;

        private List<Defined.EFFECT_TYPE> m_releaseEnterEffectsType;
        private List<float> m_releaseEnterEffectsDuration;

        private List<Defined.EFFECT_TYPE> m_skillHitEffectsType;
        private List<float> m_skillHitEffectsDuration;

        private List<Defined.EFFECT_TYPE> m_endEnterEffectsType;
        private List<float> m_endEnterEffectsDuration;

        /// <summary>
        /// Seconds spent in the current ready or release phase; both OnReadyEnter and
        /// OnReleaseEnter set it back to zero.
        /// </summary>
        protected float m_timer;

        public HeroSkillAreaDamageMultiEffects(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            m_chargeEnterEffectsType = new List<Defined.EFFECT_TYPE>();
            m_chargeEnterEffectsDuration = new List<float>();

            m_readyEnterEffectsType = new List<Defined.EFFECT_TYPE>();
            m_readyEnterEffectsDuration = new List<float>();

            m_releaseEnterEffectsType = new List<Defined.EFFECT_TYPE>();
            m_releaseEnterEffectsDuration = new List<float>();

            m_skillHitEffectsType = new List<Defined.EFFECT_TYPE>();
            m_skillHitEffectsDuration = new List<float>();

            m_endEnterEffectsType = new List<Defined.EFFECT_TYPE>();
            m_endEnterEffectsDuration = new List<float>();
        }

        public void AddChargeEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
        {
            m_chargeEnterEffectsType.Add(effectType);
            m_chargeEnterEffectsDuration.Add(effectDuration);
        }
        public void AddReadyEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
        {
            m_readyEnterEffectsType.Add(effectType);
            m_readyEnterEffectsDuration.Add(effectDuration);
        }
        public void AddReleaseEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
        {
            m_releaseEnterEffectsType.Add(effectType);
            m_releaseEnterEffectsDuration.Add(effectDuration);
        }
        public void AddskillHitEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
        {
            m_skillHitEffectsType.Add(effectType);
            m_skillHitEffectsDuration.Add(effectDuration);
        }
        public void AddEndEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
        {
            m_endEnterEffectsType.Add(effectType);
            m_endEnterEffectsDuration.Add(effectDuration);
        }

        public override bool OnChargeEnter()
        {
            for (int i = 0; i < m_chargeEnterEffectsType.Count; i++)
            {
                GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_chargeEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_chargeEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());
                // The position is set again after the buffer call so the effect starts exactly at
                // the effect point.
                effect.transform.position = m_manager.GetCharacter().effectPoint.position;
            }

            return base.OnChargeEnter();
        }

        public override bool OnReadyEnter()
        {
            m_timer = 0.0f;

            for (int i = 0; i < m_readyEnterEffectsType.Count; i++)
            {
                GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_readyEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_readyEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());
                effect.transform.position = m_manager.GetCharacter().effectPoint.position;
            }

            return base.OnReadyEnter();
        }

        public override bool OnReleaseEnter()
        {
            // Release effects are played before base.OnReleaseEnter runs, and the timer reset
            // follows them.
            for (int i = 0; i < m_releaseEnterEffectsType.Count; i++)
            {
                GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_releaseEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_releaseEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());
                effect.transform.position = m_manager.GetCharacter().effectPoint.position;
            }

            m_timer = 0.0f;

            base.OnReleaseEnter();

            // Returns true whatever the base call returned.
            bool ret = true;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            Character character = m_manager.GetCharacter();
            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            // Hit effects are checked before base.OnReleaseUpdate is called, and this method never
            // clears skillHit, so they play on every update while the flag stays set.
            if (character.skillHit)
            {
                for (int i = 0; i < m_skillHitEffectsType.Count; i++)
                {
                    // This one effect type is played three times, scattered around the effect
                    // point, instead of once at its centre.
                    if (m_skillHitEffectsType[i] == Defined.EFFECT_TYPE.th_skill_03_sd)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_skillHitEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_skillHitEffectsDuration[i], m_manager.GetCharacter().GetTransform());

                            Vector3 center = m_manager.GetCharacter().effectPoint.position;
                            float rotate = UnityEngine.Random.Range(0f, 360f);
                            float offset = UnityEngine.Random.Range(0, data.range / 2);
                            // Rotates the unit x vector by a random yaw and scales it, giving a
                            // random point on the horizontal plane; with range 6 the offset is
                            // between 0 and 3 units.
                            Vector3 offsetVector = offset * (Quaternion.Euler(0, rotate, 0) * (new Vector3(1, 0, 0)));
                            Vector3 point = center + offsetVector;
                            effect.transform.position = point;
                        }
                    }
                    else
                    {
                        GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_skillHitEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_skillHitEffectsDuration[i], m_manager.GetCharacter().GetTransform());
                        effect.transform.position = m_manager.GetCharacter().effectPoint.position;
                    }
                }
            }

            base.OnReleaseUpdate(deltaTime);

            m_timer += deltaTime;
            // The comparison is strict, so with releaseTime 1.0 the phase ends on the first update
            // where the accumulated time exceeds 1.0.
            if (m_timer > data.releaseTime)
            {
                return true;
            }

            return false;
        }

        public override bool OnEndEnter()
        {
            for (int i = 0; i < m_endEnterEffectsType.Count; i++)
            {
                GameObject effect = BattleBufferManager.Instance.PlayEffectFromBuffer(m_endEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_endEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());
                effect.transform.position = m_manager.GetCharacter().effectPoint.position;
            }

            return base.OnEndEnter();
        }
    }
}
