/*
 * Drains mana from every enemy in a narrow sector in front of the hero. Release entry turns the
 * hero toward the skill direction. On the update where the character's skillHit flag is set, the
 * cast effects added through AddEffect are played at the hero's effect point. Each target then
 * gets the hit effect and the mana loss, may take the hero as its hatred target, may be repelled,
 * and receives the hit's buffs. Every update reports the release as finished.
 */
using UnityEngine;
using System.Collections.Generic;
using static Defined;

namespace TALTATOR{
public class HeroSkillSectorDeductMP : HeroSkill
{
    float m_duration = 0;
    float m_timer = 0;
    /// <summary>
    /// This list and m_effectTime are filled in pairs by AddEffect, so a given index gives an
    /// effect and its play time.
    /// </summary>
    List<Defined.EFFECT_TYPE> m_effectType;
    List<float> m_effectTime;

    public HeroSkillSectorDeductMP( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;
        m_effectType = new List<EFFECT_TYPE>();
        m_effectTime = new List<float>();
    }

    public void AddEffect(Defined.EFFECT_TYPE effectType, float effectTime)
    {
        m_effectType.Add (effectType);
        m_effectTime.Add (effectTime);
    }

    public override bool OnReleaseEnter ()
    {
        base.OnReleaseEnter();

        bool end = false;

        if (m_manager.GetCharacter().skillDirection == Vector3.zero)
            m_manager.GetCharacter().skillDirection = m_manager.GetCharacter().FaceDirection;

        m_manager.GetCharacter().FaceToDirection (m_manager.GetCharacter().skillDirection);

        return end;
    }

    public override bool OnReleaseUpdate (float deltaTime)
    {
        base.OnReleaseUpdate(deltaTime);

        bool end = false;

        Character character = m_manager.GetCharacter();

        if(character.skillHit)
        {
            DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill,type);
            character.skillHit = false;

            for (int i = 0;i < m_effectType.Count;i++)
            {
                // The effect is attached to the hero's transform and is then placed at the effect
                // point, facing along the skill direction.
                GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_effectType[i], character.effectPoint.position, m_effectTime[i], character.GetTransform());
               
                objEffect.transform.position = character.effectPoint.position;
                objEffect.transform.forward = character.skillDirection;
            }

            //1. 获取技能相应范围的敌方
            Vector3 firePosition = m_manager.GetCharacter().m_firePoint.position;
            // The sector uses an angle argument of 20, narrower than the 45 used by the arrow fan
            // skill.
            OMH2ActiveObject[] targets = character.GetEnemiesInSector(character.GetTransform().position,skillData.range,m_manager.GetCharacter().FaceDirection.normalized,20);

            //2.buff计算
            if(null != targets)
            {
                for(int i = 0;i < targets.Length;i++)
                {
                    // Each target is treated as a Character, because its effect point, mana,
                    // hatred, AI state and buffs are all used below.
                    Character enemy = targets[i] as Character;

                    BattleBufferManager.Instance.PlayEffectFromBuffer (hitInfo.hitEffectType, enemy.effectPoint.position);

                    if(hitInfo.damage > 0.0f)
                    {
                        if (Util.s_offlineMode)
                        {
                            // The damage is cut to an int before it is subtracted: a damage of
                            // 12.7 removes 12 mana. Only offline mode changes mana here.
                            enemy.mp -= (int)(hitInfo.damage);
                        }

                        else if (hitInfo.isServer)
                        {
                        }
                    }

                    // An enemy with no hatred target takes the source as its target; repel and buffs
                    // apply either way.
                    if (enemy.hatredTarget == null && hitInfo.source != null) {
                        enemy.hatredTarget = hitInfo.source;
                    }
                    bool canFly = false;
                    // Only an enemy that is a boss counts as able to fly, and a boss is never
                    // repelled.
                    if (enemy.objectType == OBJECT_TYPE.OBJECT_TYPE_ENEMY) {
                        Enemy e = enemy as Enemy;
                        canFly = e.isBoss;
                    }

                    if (hitInfo.repelDistance > 0.0f && !canFly) {
                        AIStateRepel repel = enemy.GetAIState("Repel") as AIStateRepel;
                        // The push points from the source toward the enemy, so the enemy is moved
                        // away from the attacker. A repel needs hitInfo.source, because its
                        // position is read here.
                        Vector3 dir = enemy.GetTransform().position - hitInfo.source.GetTransform().position;
                        // The repel uses the hit's distance over a fixed 0.2 time value, then the
                        // enemy's state machine is switched into it.
                        repel.SetRepel(hitInfo.repelDistance, 0.2f, dir);
                        enemy.SwitchFSM(repel);
                    } else {
                        bool bPlayHitAudio = false;
                        if (enemy.objectType == OBJECT_TYPE.OBJECT_TYPE_HERO) {
                            if (hitInfo.isBash) {
                                bPlayHitAudio = true;
                            }
                        } else {
                            if (!enemy.inAttackState || hitInfo.isBash) {
                                bPlayHitAudio = true;
                            }
                        }
                    }
                    // Buffs are added even to an enemy that was just repelled.
                    if (hitInfo.buffs != null) {
                        for (int j = 0; j < hitInfo.buffs.Count; j++) {
                            IBuffManager bfm = enemy.GetBuffManager();
                            bfm.AddBuff(hitInfo.buffs[j]);
                        }
                    }
                }
            }

        }

        end = true;

        return end;
    }

    public override bool OnReleaseExit ()
    {
        base.OnReleaseExit ();

        return true;
    }
}

}
