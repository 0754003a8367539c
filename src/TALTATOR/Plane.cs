/*
 * A summoned unit that trails its master Player and shoots at the master's target. Initialize
 * registers one Attack state as default, and SetActive restores hp and re-enters it. Update flies
 * straight toward the master at the master's move speed until the two are within 0.2 units. Each
 * Attack update takes the master's locked target, or else the enemy nearest the master. It then
 * pulls a bullet from the buffer and launches it according to its trajectory type, with hit data
 * from the master. SetMaster must run before Update or the Attack state, since both dereference
 * m_master.
 */
using UnityEngine;

namespace TALTATOR
{
    public class Plane : SummonObject
    {
        private bool m_bAttack;
        /// <summary>
        /// Set only through SetMaster. It supplies position, move speed, target, face direction and
        /// hit data for everything the plane does.
        /// </summary>
        private Player m_master;
        public Plane()
        {

        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);
            AIState attack = new AIState(this, "Attack");
            attack.SetCustomFunc(OnStateAttack);
            AddAIState(attack.name, attack);
            SetDefaultAIState(attack);
        }

        public void SetMaster(Player master)
        {
            m_master = master;
        }

        public override void SetActive(float lifeTime, Vector3 position)
        {
            base.SetActive(lifeTime, position);
            hp = hpMax;
            SwitchFSM(GetAIState("Attack"));
            m_lifeTime = lifeTime;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            Vector3 master_dir = m_master.GetTransform().position - GetTransform().position;
            float distance = master_dir.sqrMagnitude;
            // sqrMagnitude is compared with 0.04, which is 0.2 squared. A plane 0.1 units away
            // gives 0.01 and stays put, so forward is never set from a near-zero vector.
            if (distance >= 0.04f)
            {
                GetTransform().forward = master_dir;
                // Speed comes from the master's MoveSpeed, not the plane's own, so the plane keeps
                // pace with the master.
                GetTransform().Translate(master_dir.normalized * m_master.MoveSpeed * deltaTime, Space.World);
            }
        }

        public override void SetGameData(DataConf.Conf_RoleData data)
        {
            base.SetGameData(data);
            MoveSpeed = OriginalMoveSpeed = data.moveSpeed;
            hpMax = hp = data.hp;
            mpMax = mp = data.mp;
            hitInfo.damage = data.atk;
            attackRange = data.attackRange;
            // Shooting is enabled only when the configured attackRange is positive. shootRange
            // simply mirrors attackRange.
            shootAble = data.attackRange > 0;
            shootRange = data.attackRange;
            hitInfo.frequency = data.attackFrequency;
            guardRange = data.guardRange;
            AttackType = data.attackType;
            skillHitInfo = new HitInfo();

        }

        public override HitInfo GetHitInfo()
        {
            HitInfo info = base.GetHitInfo();
            // Hits are attributed to the master. isServer follows whether the master is the local
            // player.
            info.source = m_master;
            info.isServer = m_master.isLocalPlayer;
            return new HitInfo(info);
        }

        public override void OnDestroy()
        {
            hp = 0;    
            DeActive();
        }
        /// <summary>
        /// Returns a default result without touching hp, so hits do no damage through this path.
        /// </summary>
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            return result;
        }
     
        #region FSM

        public void OnStateAttack(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    {
                        m_bAttack = false;
                    }
                    break;
                case AIState.AIPhase.Update:
                    {
                        // The master's own target takes precedence every update. The fallback
                        // searches around the master's position, not the plane's, within the
                        // plane's attackRange.
                        lockedTarget = m_master.lockedTarget;
                        if (lockedTarget == null)
                        {
                            lockedTarget = m_master.GetNeareastEnemy(m_master.GetTransform().position, attackRange);
                        }
                        if (attackPermit() && lockedTarget != null && lockedTarget.Alive())
                        {
                            Bullet bullet = GetBulletFromBuffer();                           
                            // When the buffer yields no bullet, this update neither fires nor
                            // calls doAttack.
                            if (bullet != null)
                            {
                                // The bullet carries the master's hit info rather than this
                                // plane's GetHitInfo.
                                bullet.hitInfo = m_master.GetHitInfo();
                                doAttack();
                                if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
                                {
                                    bullet.SetBullet(this, m_firePoint.position);
                                    // The second argument scales with range; for example,
                                    // attackRange 5 passes 0.5.
                                    bullet.EmitBezier3D(lockedTarget.GetTransform().position, attackRange / 10);
                                }
                                else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Line)
                                {
                                    bullet.SetBullet(this, m_firePoint.position);
                                    // A line bullet flies attackRange plus 0.5 along the master's
                                    // FaceDirection, not toward the target. For example, range 5
                                    // gives 5.5.
                                    bullet.Emit(attackRange+0.5f, m_master.FaceDirection);
          
                                }
                                else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.PARABOLA)
                                {
                                    bullet.SetBullet(this, m_firePoint.position);
                                    bullet.EmitParabola(lockedTarget);
                                }
                                else if (bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking)
                                {
                                    bullet.SetBullet(this, m_firePoint.position);
                                    bullet.EmitTracking(lockedTarget);
                                }
                            }
                        }
                    }
                    break;
                case AIState.AIPhase.Exit:
                    {
                    }
                    break;
            }
        }
        #endregion
    }
}
