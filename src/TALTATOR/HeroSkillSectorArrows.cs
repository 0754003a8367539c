/*
 * Fires a fan of arrows and hits every enemy in a sector in front of the hero. Release entry turns
 * the hero toward the skill direction. Each release update waits for the character's skillHit
 * flag. When the flag is set, it hits the sector targets and then launches every pooled arrow
 * across a 45 degree spread centred on the facing direction. The arrow pool must be given through
 * SetArrowsBuffer before a release runs.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR{
public class HeroSkillSectorArrows : HeroSkill{
    float m_duration;
    float m_timer;
    EffectBase m_effect;
    OMH2ObjectBuffer m_arrowsBuffer;

    public HeroSkillSectorArrows( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;
    }

    public void SetArrowsBuffer(OMH2ObjectBuffer arrowsBuffer)
    {
        m_arrowsBuffer = arrowsBuffer;
    }

    public void SetEffect(EffectBase effect)
    {
        m_effect = effect;
    }

    public override bool OnReleaseEnter ()
    {
        base.OnReleaseEnter();

        bool end = false;

        // A zero skill direction means no aim was given, so the current facing is used and the
        // hero keeps facing the same way.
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

        // skillHit is cleared at once, so the hit and the volley happen a single time for each
        // time the flag is raised.
        if(character.skillHit)
        {
            DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill,type);
            character.skillHit = false;

            Vector3 firePosition = m_manager.GetCharacter().m_firePoint.position;

            // Targets are gathered around the hero's own position with an angle argument of 45,
            // matching the 45 degree arrow spread below.
            OMH2ActiveObject[] targets = character.GetEnemiesInSector(character.GetTransform().position,skillData.range,m_manager.GetCharacter().FaceDirection.normalized, 45);

            if(null != targets)
            {
                for(int i = 0;i < targets.Length;i++)
                    if(targets[i].OnHit(hitInfo).isHit)
                        targets[i].PlayAnimation("hit");
            }

            Vector3 dir = character.FaceDirection.normalized;

            // The first arrow starts 22.5 degrees to one side, half of the 45 degree spread.
            Vector3 firstDir = (Quaternion.Euler (0,-22.5f,0) * dir).normalized;

            int arrowCount = m_arrowsBuffer.Size;

            for (int i = 0;i < arrowCount;i++)
            {
                // The arrows are spaced evenly from the first direction: with 5 arrows the step is
                // 45/4 = 11.25 degrees, giving -22.5, -11.25, 0, 11.25 and 22.5 from the facing
                // direction.
                Vector3 endDir = (Quaternion.Euler (0,(45.0f / (arrowCount - 1)) * i, 0) * firstDir).normalized;

                (m_arrowsBuffer.GetBuffer()[i] as Bullet).SetBullet(null,firePosition);
                (m_arrowsBuffer.GetBuffer()[i] as Bullet).Emit(skillData.range,endDir);
            }           

        }

        // True is returned on every update, whether or not skillHit was set.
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
