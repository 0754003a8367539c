/*
 * Places a summoned object at the skill position when release begins. The summoned objects are
 * registered through AddSummonObjects, and their lifetime is set through SetLife. The first
 * inactive object is activated. When none is inactive, the active object with the largest exist
 * time is activated again at the new point.
 */
using UnityEngine;
using System.Collections.Generic;
using static Defined;

namespace TALTATOR{
public class HeroSkillSummon : HeroSkill{
    float m_duration;
    float m_timer;
    /// <summary>
    /// The summoned object pool is given from outside, and each object is activated for m_duration
    /// seconds.
    /// </summary>
    protected int m_count;
    EffectBase m_effect;

    List<SummonObject> m_objs;

    public HeroSkillSummon( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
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

    public override bool OnReleaseEnter ()
    {
        bool end = base.OnReleaseEnter ();
        end = false;

        //召唤坐标
        Character character = m_manager.GetCharacter();

        float t = 0.0f;
        int pos = -1;
        bool objcet = false;
        // One pass does two things. It remembers the index with the largest GetExistTime seen so
        // far, and it stops at the first inactive object. With exist times 3, 5 and 2 and every
        // object active, pos ends at 1.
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

        if (!objcet) {
            // With no free object, the one with the largest exist time is moved and restarted.
            m_objs [pos].SetActive (m_duration, character.skillPosition);
        }

        return end;
    }
}

}
