/*
 * Fires a missile skill at a chosen position. OnChargeEnter turns the character toward the skill
 * position. On the update where skillHit is set, OnReleaseUpdate clears the flag, hits every enemy
 * within targetArea[0] of that position at once, then takes one bullet from the buffer and, for
 * Bezier bullets, launches it along a raised curve to a random point near the target. The release
 * phase ends once its timer passes releaseTime, and at once if no bullet buffer has been set.
 */
using UnityEngine;

namespace TALTATOR
{
    public class HeroSkillAreaMissiles : HeroSkill
    {
        private float m_duration;
        private float m_timer;

        OMH2ObjectBuffer m_bulletBuffer;

        public HeroSkillAreaMissiles(HeroSkillManager manager, Defined.SkillType type)
            : base(manager, type)
        {
            this.type = type;
            this.m_manager = manager;
        }

        public void SetBulletBuffer(OMH2ObjectBuffer bulletBuffer)
        {
            m_bulletBuffer = bulletBuffer;
        }

        public override bool OnChargeEnter()
        {
            Character character = m_manager.GetCharacter();

            // Normalizing the offset gives a unit direction from the character to the aimed
            // position.
            character.skillDirection = (character.skillPosition - character.GetTransform().position).normalized;
            character.FaceToDirection(character.skillDirection);

            return base.OnChargeEnter();
        }

        public override bool OnReleaseEnter()
        {
            // The timer is reset before the base call, so it counts from the start of every
            // release.
            m_timer = 0;

            bool ret = base.OnReleaseEnter();
            Character character = m_manager.GetCharacter();

            ret = true;
            return ret;
        }

        public override bool OnReleaseUpdate(float deltaTime)
        {
            bool ret = base.OnReleaseUpdate(deltaTime);
            ret = false;

            // Without a bullet buffer the skill ends on its first update and deals no damage.
            if (m_bulletBuffer == null)
                return true;

            DataConf.Conf_SkillData data = DataCenter.Conf().GetSkillData(m_manager.isUniqueSKill, type);

            if (m_manager.GetCharacter().skillHit)
            {
                m_manager.GetCharacter().skillHit = false;

                float explodeRange = data.range;

                Character character = m_manager.GetCharacter();
                // Damage is dealt right away to all enemies in the area; the missile launched
                // below does not decide who is hit.
                OMH2ActiveObject[] hitList = character.GetEnemiesInRange(character.skillPosition, data.targetArea[0]);
                if (hitList != null)
                {
                    for (int i = 0; i < hitList.Length; i++)
{
    var o = hitList[i];
    if (o != null)
        o.OnHit(hitInfo);
}
                }

                // The loop runs exactly once, so each hit launches a single bullet.
                for (int j = 0; j < 1; j++)
                {
                    Bullet bullet = m_bulletBuffer.GetObject() as Bullet;


                    if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
                    {
                        Vector3 bulletPos = character.m_firePoint.position;
                        // The curve starts half a unit behind the fire point, against the skill
                        // direction.
                        Vector3 bulletDestPos = bulletPos - 0.5f*character.skillDirection;
                        bullet.SetBullet(m_manager.GetCharacter(), bulletDestPos);
                        bullet.GetTransform().rotation = Quaternion.Euler(new Vector3(0, 1, 0));

                        Vector3 missilePos = character.skillPosition;

                        float rotate = UnityEngine.Random.Range(0f, 360f);
                        // The landing point is scattered up to 0.75 × targetArea[0] from the skill
                        // position, e.g. up to 3 units for an area of 4.
                        float offset = UnityEngine.Random.Range(0, data.targetArea[0] / 2 * 1.5f);
                        Vector3 offsetVector = offset * (Quaternion.Euler(0, rotate, 0) * (new Vector3(1, 0, 0)));
                        missilePos += offsetVector;

                        bullet.GetGameObject().SetActive(true);
                        ArrowPathBezier3D findPathObjMissile = bullet.GetGameObject().GetComponent<ArrowPathBezier3D>();
                        Vector3 startP = bulletDestPos;
                        float height = UnityEngine.Random.Range(6f, 9f);
                        Vector3 endP = missilePos;
                        // The two control points sit a quarter and three quarters of the way from
                        // start to end, both lifted by the same random height of 6 to 9 units,
                        // giving a symmetric arc.
                        Vector3 controlP1 = bulletDestPos*3 / 4 + missilePos / 4 + new Vector3(0, height, 0);
                        Vector3 controlP2 = bulletDestPos / 4 + missilePos *3 / 4 + new Vector3(0, height, 0);
                        findPathObjMissile.SetBezierPoints(startP, controlP1, controlP2, endP);
                        findPathObjMissile.Move(null, bullet.attribute.speed);

                    }

                }
            }

            m_timer += deltaTime;
            if (m_timer > data.releaseTime)
            {
                return true;
            }
            return false;
        }
    }
}
