/*
 * Heals a single target when the character's skillHit flag is raised during release. The heal
 * amount is the configured skill value, cut to an int. The heal is added to hp directly only in
 * offline mode. In either mode the target plays its "Heal" effect and receives every buff carried
 * by the skill's hitInfo. Every update reports the release as finished.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR{
public class HeroSkillSingleHeal : HeroSkill
{
    float m_duration;
    float m_timer;
    float m_distance;
    EffectBase m_effect;

    public HeroSkillSingleHeal( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;
    }

    public void SetEffect(EffectBase effect)
    {
        m_effect = effect;
    }

    public override bool OnReleaseEnter ()
    {
        bool end = base.OnReleaseEnter ();
        end = false;

        m_duration = -1;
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

            // Healing is skipped when the skill target is missing or is not a Character.
            Character target = character.skillTarget as Character;

            if (target != null)
            {
                // The configured value is cut to an int: a value of 35.9 heals 35.
                int realHeal = (int)skillData.value;
                if (Util.s_offlineMode)
                {
                    target.hp += realHeal;
                }
                else if(character.isLocalPlayer)
                {
                }
                target.PlayerEffect("Heal");

                IBuffManager bfm = target.GetBuffManager();
                // The buff count is read once before the loop. This loop needs hitInfo.buffs to be
                // set, unlike the sector skill, which checks it for null.
                for (int i = 0, l = hitInfo.buffs.Count; i < l; i++)
                {
                    bfm.AddBuff(hitInfo.buffs[i]);
                }

            }
        }

        end = true;
        return end;
    }
}


}
