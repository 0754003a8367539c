/*
 * Makes the hero leap toward a chosen point and land just short of it. Release entry works out the
 * jump distance, turns off gravity and hides the shadow model. Each update then moves the hero
 * along the ground and upward for a fixed 0.2 seconds. When the timer runs out, gravity is
 * restored, the hero is snapped to ground height, the AI moves to "SkillEnd", and the first enemy
 * found just ahead becomes the locked target. OnEndUpdate hits that locked target when skillHit is
 * raised.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR{
public class HeroSkillSkipToEnemy : HeroSkill{
    float m_duration;
    float m_timer;
    float m_distance;

    public HeroSkillSkipToEnemy( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;
    }

    public override bool OnReleaseEnter ()
    {
        bool end = base.OnReleaseEnter ();
        end = false;

        //默认射出方向的1.5直线距离为最大跳跃
        m_duration = -1;
        m_timer = m_duration = 0.2f;

        DataConf.Conf_SkillData skillData = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill,type);
        Vector3 toward = m_manager.GetCharacter().skillPosition - m_manager.GetCharacter().GetTransform().position;

        // When the skill point is the hero's own position, the jump defaults to the +X direction.
        // The skillDistance set here is replaced by m_distance a few lines below.
        if (toward == Vector3.zero)
        {
            toward = Vector3.right;
            m_manager.GetCharacter().skillDistance = skillData.range;
        }
        m_manager.GetCharacter().FaceToDirection (toward);
        m_manager.GetCharacter().skillDirection = toward;
        // The landing point is pulled back 1.5 units toward the hero, so the hero stops short of
        // the target.
        m_manager.GetCharacter().skillPosition = m_manager.GetCharacter().skillPosition + m_manager.GetCharacter().skillDirection.normalized * -1 * 1.5f;

        // The distance is measured only across the ground and then 2 is added. With a target 10
        // units away on X, the landing point is 8.5 units away and m_distance is 10.5.
        m_distance = new Vector2 (m_manager.GetCharacter().skillPosition.x - m_manager.GetCharacter().GetTransform().position.x, m_manager.GetCharacter().skillPosition.z - m_manager.GetCharacter().GetTransform().position.z).magnitude+2;

        m_manager.GetCharacter().skillDistance = m_distance;

        Rigidbody rigidbody = m_manager.GetCharacter().GetGameObject().GetComponent<Rigidbody> ();

        if (rigidbody != null)
        {
            rigidbody.useGravity = false;
        }

        if (m_manager.GetCharacter().shadowModel != null)
        {
            m_manager.GetCharacter().shadowModel.SetActive(false);
        }

        return end;
    }

    public override bool OnReleaseUpdate (float deltaTime)
    {
        bool ret = base.OnReleaseUpdate (deltaTime);

        ret = false;
        float y = 20;
        // Dividing by the 0.2 second duration covers skillDistance over the jump: 10.5 / 0.2 =
        // 52.5 units per second.
        float speed = m_manager.GetCharacter().skillDistance/m_duration;

        m_timer -= deltaTime;

        if (m_timer <= 0)
        {
            Rigidbody rigidbody = m_manager.GetCharacter().GetGameObject().GetComponent<Rigidbody> ();

            if (rigidbody != null)
            {
                rigidbody.useGravity = true;
            }

            m_manager.GetCharacter().ChangeAIState("SkillEnd",true);

            // A 1 unit ray, cast from half a unit above the hero along the skill direction against
            // enemy layers, picks the enemy to lock onto after landing.
            RaycastHit[] hits = Physics.RaycastAll (m_manager.GetCharacter().GetTransform().position + new Vector3 (0,0.5f,0), m_manager.GetCharacter().skillDirection, 1.0f, m_manager.GetCharacter().GetEnemyLayerMask ());

            if (hits != null && hits.Length > 0)
            {
                OMH2BindObject ob = hits[0].collider.GetComponent<OMH2BindObject> ();
                Character cha = ob.GetObject() as Character;
                m_manager.GetCharacter().lockedTarget = cha;
            }

            //添加防护措施

            m_manager.GetCharacter().GetTransform().position = new Vector3 (m_manager.GetCharacter().GetTransform().position.x, 0, m_manager.GetCharacter().GetTransform().position.z);

            return true;
        }

        Vector3 direction = m_manager.GetCharacter().skillDirection;
        // Horizontal speed follows the direction's X and Z only, and vertical motion is a fixed 20
        // units per second for the whole jump.
        m_manager.GetCharacter().GetTransform().Translate (new Vector3 (direction.normalized.x * speed, y, direction.normalized.z * speed) * deltaTime,Space.World);

        return ret;
    }

    public override bool OnEndUpdate (float deltaTime)
    {
        bool end = base.OnEndUpdate (deltaTime);

        Character character = m_manager.GetCharacter();

        if (character.skillHit)
        {
            character.skillHit = false;
            if (character.lockedTarget != null)
            {
                // The landing hit uses the character's current hit info, not the skill's stored
                // hitInfo.
                character.lockedTarget.OnHit (character.GetHitInfo ());
            }
        }

        end = true;
        return end;
    }
}


}
