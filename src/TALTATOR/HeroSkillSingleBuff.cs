/*
 * Puts a buff on a single chosen target. Release entry resets a 0.2 second timer. On the update
 * where the character's skillHit flag is set, the effects registered with AddEffect are played on
 * the character's skillTarget. Each effect is attached to the target and moved to the target's
 * effect point, or for two effect types to a higher point. The target is then hit with the skill's
 * hitInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using static Defined;

namespace TALTATOR{
public class HeroSkillSingleBuff : HeroSkill{
    float m_duration;
    float m_timer;
    float m_distance;
    /// <summary>
    /// This list and m_effectTime are filled together by AddEffect and read by the same index.
    /// </summary>
    List<Defined.EFFECT_TYPE> m_effectType;
    List<float> m_effectTime;

    public HeroSkillSingleBuff( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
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
        bool end = base.OnReleaseEnter ();
        end = false;

        m_duration = -1;
        // The timer and duration are both set to 0.2, so the -1 on the line above never lasts.
        m_timer = m_duration = 0.2f;

        return end;
    }

    public override bool OnReleaseUpdate (float deltaTime)
    {
        bool end = base.OnReleaseUpdate (deltaTime);
        Character character = m_manager.GetCharacter();
        DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill,type);

        if (character.skillHit)
        {
            character.skillHit = false;

            // When skillTarget is not a Character, the cast gives null and nothing is played or
            // applied.
            Character target = character.skillTarget as Character;

            if (target != null)
            {
                //阿凡达加buff特效续效
                for (int i = 0;i < m_effectType.Count;i++)
                {
                    GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_effectType[i], target.effectPoint.position, m_effectTime[i], target.GetTransform());

                    objEffect.transform.position = target.effectPoint.position;

                    if (m_effectType[i] == Defined.EFFECT_TYPE.ca_skill_02_02)
                    {
                        // This effect sits 0.8 units above the effect point.
                        objEffect.transform.position += new Vector3 (0, 0.8f, 0);
                    }

                    if (m_effectType[i] == Defined.EFFECT_TYPE.lo_skill_01)
                    {
                        // This effect goes to the point above the target's head instead of the
                        // effect point.
                        objEffect.transform.position = target.effectPointUpHead.position;
                    }
                }

                target.OnHit (hitInfo);
            }
        }

        // The update reports the release as finished on every frame, even when skillHit was not
        // set.
        end = true;
        return end;
    }
}//end class

}
