/*
 * Runs a summon skill with separate effect lists for each phase of the skill. Charge entry, ready
 * entry, release entry, the skill hit and end entry each play their own effects, added in type and
 * duration pairs. Every effect is taken from the effect buffer attached to the character and is
 * then moved to the skill position. On the update where skillHit is set, a summoned object is
 * activated at the skill position, using the same free-object or largest-exist-time choice as the
 * single-effect summon. Unlike the other skills here, the release update returns the base class
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using static Defined;

namespace TALTATOR{
public class HeroSkillSummonMultiEffects : HeroSkill{
    /// <summary>
    /// Each type list is paired by index with the duration list below it, and the matching Add
    /// method fills both at once.
    /// </summary>
    List<Defined.EFFECT_TYPE> m_chargeEnterEffectsType = new List<EFFECT_TYPE>();
    List<float> m_chargeEnterEffectsDuration = new List<float>();
    List<Defined.EFFECT_TYPE> m_readyEnterEffectsType = new List<EFFECT_TYPE>();
    List<float> m_readyEnterEffectsDuration = new List<float>();
    List<Defined.EFFECT_TYPE> m_releaseEnterEffectsType = new List<EFFECT_TYPE>();
    List<float> m_releaseEnterEffectsDuration = new List<float>();
    List<Defined.EFFECT_TYPE> m_skillHitEffectsType = new List<EFFECT_TYPE>();
    List<float> m_skillHitEffectsDuration = new List<float>();
    List<Defined.EFFECT_TYPE> m_endEnterEffectsType = new List<EFFECT_TYPE>();
    List<float> m_endEnterEffectsDuration = new List<float>();

    float m_duration;
    float m_timer;
    protected int m_count;

    List<SummonObject> m_objs;

    public HeroSkillSummonMultiEffects( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;

        m_objs = new List<SummonObject> ();
    }

    public void SetLife(float life)
    {
        m_duration = life;
    }

    public void AddSummonObjects(SummonObject obj)
    {
        m_objs.Add (obj);
    }

    public void AddChargeEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
    {
        m_chargeEnterEffectsType.Add (effectType);
        m_chargeEnterEffectsDuration.Add (effectDuration);
    }

    public void AddReadyEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
    {
        m_readyEnterEffectsType.Add (effectType);
        m_readyEnterEffectsDuration.Add (effectDuration);
    }

    public void AddReleaseEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
    {
        m_releaseEnterEffectsType.Add (effectType);
        m_releaseEnterEffectsDuration.Add (effectDuration);

    }

    public void AddskillHitEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
    {
        m_skillHitEffectsType.Add (effectType);
        m_skillHitEffectsDuration.Add (effectDuration);
    }

    public void AddEndEnterEffect(Defined.EFFECT_TYPE effectType, float effectDuration)
    {
        m_endEnterEffectsType.Add (effectType);
        m_endEnterEffectsDuration.Add (effectDuration);
    }

    public override bool OnChargeEnter ()
    {
        for (int i = 0; i < m_chargeEnterEffectsType.Count; i++)
        {
            GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_chargeEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_chargeEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());

            objEffect.transform.position = m_manager.GetCharacter().skillPosition;
        }
        return base.OnChargeEnter ();
    }

    public override bool OnReadyEnter ()
    {

        // m_timer is reset on ready entry and on release entry, then grows each release update.
        m_timer = 0.0f;

        for (int i = 0; i < m_readyEnterEffectsType.Count; i++)
        {
            GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_readyEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_readyEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());

            objEffect.transform.position = m_manager.GetCharacter().skillPosition;
        }
        return base.OnReadyEnter ();
    }

    public override bool OnReleaseEnter ()
    {
        for (int i = 0; i < m_releaseEnterEffectsType.Count; i++)
        {
            GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_releaseEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_releaseEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());

            objEffect.transform.position = m_manager.GetCharacter().skillPosition;

            // Only this effect is also rotated to face the aim.
            if (m_releaseEnterEffectsType [i] == Defined.EFFECT_TYPE.ma_skill_01_01)
            {
                Character character = m_manager.GetCharacter();
                Vector3 dir = (character.skillPosition - character.GetTransform().position).normalized;

                
                // The angle of the aim in the XZ plane, in degrees, over all four quadrants.
                float a = Mathf.Atan2 (dir.z, dir.x) * Mathf.Rad2Deg;
                objEffect.transform.rotation = Quaternion.Euler (0, 0, 0);
                // The rotation is reset and then turned by -a around Y, which points the effect's
                // local X axis along the aim. An aim of (0, 0, 1) gives a = 90, and the -90 degree
                // turn maps +X onto +Z.
                objEffect.transform.Rotate (new Vector3 (0, -a, 0));
            }
        }

        m_timer = 0.0f;
        bool ret = base.OnReleaseEnter ();
        ret = false;


        return ret;
    }

    public override bool OnReleaseUpdate (float deltaTime)
    {
        Character character = m_manager.GetCharacter();
        DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill,type);

        if (character.skillHit)
        {
            character.skillHit = false;

            for (int i = 0; i < m_skillHitEffectsType.Count; i++)
            {
                GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_skillHitEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_skillHitEffectsDuration[i], m_manager.GetCharacter().GetTransform());

                objEffect.transform.position = m_manager.GetCharacter().skillPosition;
            }

            //召唤坐标

            float t = 0.0f;
            int pos = -1;
            bool objcet = false;
            // The same choice is made as in the single-effect summon: the first inactive object is
            // used, and otherwise the one with the largest exist time.
            for (int i = 0,l = m_objs.Count;i < l; i++) {

                if (t < m_objs [i].GetExistTime ()) {
                    t = m_objs [i].GetExistTime();
                    pos = i;
                }

                if (!m_objs[i].isActive)
                {
                    objcet = true;
                    m_objs [i].SetActive (m_duration, character.skillPosition);
                    break;
                }
            }

            if(!objcet)
                m_objs [pos].SetActive (m_duration, character.skillPosition);
        }

        m_timer += deltaTime;

        return base.OnReleaseUpdate (deltaTime);
    }

    public override bool OnEndEnter ()
    {
        for (int i = 0; i < m_endEnterEffectsType.Count; i++)
        {
            GameObject objEffect = BattleBufferManager.Instance.PlayEffectFromBuffer (m_endEnterEffectsType[i], m_manager.GetCharacter().effectPoint.position, m_endEnterEffectsDuration[i], m_manager.GetCharacter().GetTransform());
            objEffect.transform.position = m_manager.GetCharacter().skillPosition; 
        }

        return base.OnEndEnter ();
    }
}

}
