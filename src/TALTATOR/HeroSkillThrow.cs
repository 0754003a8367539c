/*
 * Throws a single pooled bullet when the character's skillHit flag is set. Release entry turns the
 * hero toward the skill direction. On the hit, a bullet is taken from the buffer, and a heal
 * bullet is moved to the heal collider layer for the caster's side. The bullet is then launched in
 * one of two ways. When there is no living locked target, it is sent along the facing direction
 * for the skill range. Otherwise it is aimed at the target in the way its trajectory type chooses.
 */
using UnityEngine;
using static Defined;

namespace TALTATOR{
public class HeroSkillThrow : HeroSkill
{
    float m_duration;
    float m_timer;
    OMH2ObjectBuffer m_bulletBuffer;

    public HeroSkillThrow( HeroSkillManager manager, Defined.SkillType type): base(manager,type)
    {
        this.type = type;
        m_manager = manager;
    }

    public void SetBulletBuffer(OMH2ObjectBuffer bulletBuffer)
    {
        m_bulletBuffer = bulletBuffer;
    }

    public override bool OnReleaseEnter ()
    {
        bool end = base.OnReleaseEnter();

        Character character = m_manager.GetCharacter();
        if (character.skillDirection == Vector3.zero)
            character.skillDirection = character.FaceDirection;

        character.FaceToDirection(character.skillDirection);

        end = false;

        return end;
    }

    public override bool OnReleaseUpdate (float deltaTime)
    {
        bool end = base.OnReleaseUpdate (deltaTime);

        end = false; //默认不完成

        // Without a bullet buffer, the release ends at once and nothing is thrown.
        if (null == m_bulletBuffer)
            return true;

        if (m_manager.GetCharacter().skillHit)
        {
            // The bullet is taken from the buffer before skillHit is cleared. Its trajectory type
            // decides which emit call is used below.
            Bullet bullet = m_bulletBuffer.GetObject() as Bullet;
            DataConf.Conf_SkillData skillData = DataCenter.Conf ().GetSkillData (m_manager.isUniqueSKill, type);
            m_manager.GetCharacter().skillHit = false;

            float range = skillData.range;

            if (bullet.isHeal)
            {
                // Heal bullets go to the collision layer matching the caster's side: the enemy
                // layer uses the enemies' heal layer, any other the players'.
                if (m_manager.GetCharacter().Layer == GameLayer.Enemy) {
                    bullet.GetGameObject ().layer = GameLayer.HealColliderEnemy; //设置子弹组
                } else {
                    bullet.GetGameObject ().layer = GameLayer.HealColliderPlayer; //设置子弹组
                }
            }

            OMH2ActiveObject target = m_manager.GetCharacter().lockedTarget;

            if (target == null || target.Alive () == false)
            {
                // A zero facing would give a zero aim point and direction, so +X is used.
                if (m_manager.GetCharacter().FaceDirection == Vector3.zero) {
                    m_manager.GetCharacter ().FaceDirection = Vector3.right;
                }

                // The aim point is the skill range straight ahead of the hero.
                Vector3 pos = m_manager.GetCharacter().GetTransform().position + m_manager.GetCharacter().FaceDirection.normalized * range;

                if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier) { //斧子专属

                    bullet.SetBullet (m_manager.GetCharacter (), m_manager.GetCharacter ().m_firePoint.position);
                    // Range / 10 goes to EmitBezier3D as its second argument: a range of 8 passes
                    // 0.8.
                    bullet.EmitBezier3D (pos, range / 10.0f);
                } else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.LINE || bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking) {

                    // Straight and tracking bullets start 0.5 units ahead of the fire point and
                    // travel range plus 0.5.
                    Vector3 firePosition = m_manager.GetCharacter().m_firePoint.position + m_manager.GetCharacter().FaceDirection.normalized * 0.5f;
                    bullet.SetBullet (m_manager.GetCharacter (), firePosition);
                    bullet.Emit (range + 0.5f, m_manager.GetCharacter ().FaceDirection);
                }

                // This path returns false, while the locked-target path falls through and returns
                // true.
                return end;
            }

            // With a living target, the trajectory type decides how the bullet is aimed. A LINE
            // bullet still flies along the facing direction rather than toward the target.
            if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier) { //斧子专属

                bullet.SetBullet (m_manager.GetCharacter (), m_manager.GetCharacter ().m_firePoint.position);
                bullet.EmitBezier3D (target);
            } else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.LINE) {
                bullet.SetBullet (m_manager.GetCharacter (), m_manager.GetCharacter ().m_firePoint.position);
                bullet.Emit (range + 0.5f, m_manager.GetCharacter ().FaceDirection);
            } else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.PARABOLA) {
                bullet.SetBullet (m_manager.GetCharacter (), m_manager.GetCharacter ().m_firePoint.position);   //子弹的发射点为发射者的发射点
                bullet.EmitParabola (target);
            } else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking) {
                bullet.SetBullet (m_manager.GetCharacter (), m_manager.GetCharacter ().m_firePoint.position);   //子弹的发射点为发射者的发射点
                bullet.EmitTracking (target);
            }
    

        }

        end = true;

        return end;
    }
}

}
