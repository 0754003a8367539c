/*
 * Casts a skill that swaps HP and MP for every enemy within the skill range around the skill
 * position. OnReleaseEnter falls back to the facing direction when no skill direction is set and
 * turns the character that way. On the update where the character's skillHit flag is set,
 * OnReleaseUpdate clears the flag and, for each enemy found, plays the hit effect, exchanges the
 * values in offline mode, sets the enemy's hatred target if it has none, repels the enemy unless
 * it is a boss, and adds any buffs from hitInfo. OnReleaseUpdate returns true on every call.
 */
using System;
using UnityEngine;

namespace TALTATOR
{
    //以自身为中心HP和MP相互转化
    public class HeroSkillAreaExchangeHPMP : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        private EffectBase m_effect;

        public HeroSkillAreaExchangeHPMP(HeroSkillManager manager, Defined.SkillType type)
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
            base.OnReleaseEnter();
            bool ret = false;

            if (m_manager.GetCharacter().skillDirection == Vector3.zero)
                m_manager.GetCharacter().skillDirection = m_manager.GetCharacter().FaceDirection;
            m_manager.GetCharacter().FaceToDirection(m_manager.GetCharacter().skillDirection);

            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            base.OnReleaseUpdate(deltaTime);
            bool ret = false;
            Character character = m_manager.GetCharacter();
            if (character.skillHit)
            {
                DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);
                character.skillHit = false;
                Vector3 bulletPos = m_manager.GetCharacter().m_firePoint.position;
                // Only enemies are looked up, centred on skillPosition with radius data.range; a
                // null result skips the loop.
                OMH2ActiveObject[] objs = character.GetEnemiesInRange(character.skillPosition, data.range);
                if (objs != null)
                {
                    for (int i = 0; i < objs.Length; i++)
                    {
                        Character target = (Character)objs[i];

                        // play hit & float effect
                        BattleBufferManager.Instance.PlayEffectFromBuffer(hitInfo.hitEffectType, target.effectPoint.position);
                        // Both amounts are computed from the old values before either stat
                        // changes, so HP becomes the old MP clamped to hpMax and MP becomes the
                        // old HP clamped to mpMax. For example hp 80, mp 30, hpMax 100, mpMax 50
                        // gives -50 and 20, leaving hp 30 and mp 50.
                        int maxExchangeMP = Math.Min(target.mp, target.hpMax) - target.hp;
                        int maxExchangeHP = Math.Min(target.hp, target.mpMax) - target.mp;
                        if (Util.s_offlineMode)
                        {
                            target.hp += maxExchangeMP;
                            target.mp += maxExchangeHP;
                        }
                        else
                        {
                            if (hitInfo.isServer)
                            {
                            }
                        }

                        // hit
                        if (target.hatredTarget == null && hitInfo.source != null)
                        {
                            target.hatredTarget = hitInfo.source;
                        }
                        // repel
                        bool isBoss = false;
                        if (target.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
                        {
                            Enemy enemy = (Enemy)target;
                            isBoss = enemy.isBoss;
                        }

                        // Bosses are never repelled, and a repelDistance of zero or below turns
                        // the repel off.
                        if (hitInfo.repelDistance > 0 && !isBoss)
                        {
                            AIStateRepel repelAI = target.GetAIState("Repel") as AIStateRepel;
                            // Points from the source to the target, so the target is pushed away
                            // from the caster.
                            Vector3 repelDirection = target.GetTransform().position - hitInfo.source.GetTransform().position;
                            repelAI.SetRepel(hitInfo.repelDistance, 0.2f, repelDirection);
                            target.SwitchFSM(repelAI);
                        }

                        // add buff
                        if (hitInfo.buffs != null)
                        {
                            for (int j = 0, jmax = hitInfo.buffs.Count; j < jmax; j++)
                            {
                                IBuffManager buffManager = target.GetBuffManager();
                                buffManager.AddBuff(hitInfo.buffs[j]);
                            }
                        }
                    }
                }
            }
            ret = true;
            return ret;
        }

        public override bool OnReleaseExit()
        {
            base.OnReleaseExit();

            return true;
        }
    }
}
