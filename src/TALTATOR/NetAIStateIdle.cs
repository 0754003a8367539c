/*
 * Idle state for players and enemies. If a server position check is pending and the character is
 * not moving, it walks toward serverPosition or snaps to it. Otherwise it keeps the lower-body
 * idle clip matched to the facing, and replays it when the weapon type changes. Players then
 * switch to Attack, Move or Aiming from their input flags; an AI-controlled player also attacks
 * when an opponent is in range. Enemies chase a living hatred target, or a lock target within
 * guardRange.
 */
using UnityEngine;

namespace TALTATOR
{
    //Player和Enemy通过lockState判断(Player似乎不需要考虑锁定情形,是否需要是游戏的设计)
    public class NetAIStateIdle : AIState {

        private Character m_character;

        private float m_timer;
        private float m_animPlayTime;


        public Vector3 direction
        {
            get;
            set;
        }

        public float speed
        {
            get;
            set;
        }

        public NetAIStateIdle(Character character, string name):base(character, name) {
            m_character = character;
        }


        public void SetMove(Vector3 direction, float speed) {
            this.direction = direction;
            this.speed = m_character.MoveSpeed;
        }

        /// <summary>
        /// The weapon type seen last, or -1 with no weapon; a change replays the idle clip for the
        /// new weapon.
        /// </summary>
        private int curWeaponType;

        protected override void OnEnter() {
            m_timer = 0f;

            //处理等待转向的问题(本质上还是面向问题)
			float angle = Vector3.Angle(Vector3.right, m_character.FaceDirection);
            // Same facing rule as the attack state: 90° or more from +X flips, and 30°–150° with
            // positive z uses IdleBack.
            m_character.FlipX = angle >= 90f;
        	
            if(angle>30 && angle<150)
            {
                if(m_character.FaceDirection.z>0)
                {	
                    animName = "IdleBack";
                }
                else
                {
                    animName = "Idle";
                }
            }
            else
            {
                animName = "Idle";
            }

            m_character.SkeletonAnimDown.AnimationPlay(animName,true);
            // Empties the upper body so no aim or attack clip carries over from the previous
            // state.
            m_character.SkeletonAnimUp.SetEmptyAnimation();


            if (m_character.m_weaponManager.CurrentUseWeapon != null)
            {
                curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
            }
            else
            {
                curWeaponType = -1;
            }
        }

        protected override void OnExit() {
            
        }
        protected override void OnUpdate(float deltaTime) {
            // While a server correction is pending, the idle-clip refresh below is skipped.
            if (m_character.checkServerPosition)
            {
				//还没有走到点上而且没有在移动
                if (!m_character.isMove)
                {
                    Vector3 p = m_character.serverPosition - m_character.GetTransform().position;

                    // A gap of more than 1 unit (squared distance above 1) is closed. A blocked
                    // path snaps straight to serverPosition. Otherwise the character walks there,
                    // at 1.5 × MoveSpeed when the gap exceeds 10 units (squared 100); e.g. a
                    // 12-unit gap runs at 1.5 × MoveSpeed.
                    float distance = p.sqrMagnitude;

                    float d = 1f;

                    //上一步还没有走到服务器发来的目标地点
                    if (distance > d*d)
                    {
						//服务器更新的确定位置，与当前点相差太远，而且中间有障碍物，那就瞬间移到服务器更新的位置
                        if (m_character.IsMoveBlocked(m_character.GetTransform().position, m_character.serverPosition))
                        {
                            m_character.GetTransform().position = m_character.serverPosition;
                            m_character.checkServerPosition = false;
                        }
                        else
                        {
                            float speed = m_character.MoveSpeed;
                            if(distance > 100)
                            {
                                speed = m_character.MoveSpeed * 1.5f;	//如果与服务器发来的更新位置相差过多，则加速跑过去
                            }

                            bool back = m_character.isAnimBack();
                            if (back)
                            {
                                m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, speed / 5f);
                            }
                            else
                            {
                                m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, speed / 5f);
                            }
                            
                            m_character.Motion.Move(p.normalized * speed, deltaTime);    //逼近落后点
                        }
                    }
                    else
                    {
						//表示已经运行到服务器上的点就不需要检查服务上的位置是否与当前位置一致了
                        m_character.checkServerPosition = false;
                    }
                }
            }
            else
            {
                // The idle clip is chosen again only after both the hit clip and the current idle
                // clip have stopped, so a hit reaction is not cut short.
                if (!m_character.SkeletonAnimDown.AnimationPlaying("Under_fire")
                   && !m_character.SkeletonAnimDown.AnimationPlaying(animName))
                {

                    float angle = Vector3.Angle(Vector3.right, m_character.FaceDirection);
                    m_character.FlipX = angle >= 90f;

                    if (angle > 30 && angle < 150)
                    {
                        if (m_character.FaceDirection.z > 0)
                        {
                            animName = "IdleBack";
                        }
                        else
                        {
                            animName = "Idle";
                        }
                    }
                    else
                    {
                        animName = "Idle";
                    }
                    m_character.SkeletonAnimDown.AnimationPlay(animName, true);
                }

                // A change of weapon type, including losing the weapon, replays animName with the
                // extra flag set.
                if (m_character.m_weaponManager.CurrentUseWeapon == null)
                {
                    if (curWeaponType != -1)
                    {
                        curWeaponType = -1;
                        m_character.SkeletonAnimDown.AnimationPlay(animName, true, true);
                    }
                }
                else if (curWeaponType != (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType)
                {
                    curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
                    m_character.SkeletonAnimDown.AnimationPlay(animName, true, true);
                }
            }

            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
            {
                //重要检测逻辑不成立的争锋条件和状态先Handle
                if (m_character.isFire)
                {
                    m_character.ChangeAIState("Attack", true);
                }
                else if (m_character.isMove)
                {
                    m_character.ChangeAIState("Move", true);
                }
                else if (m_character.isAiming)
                {
                    m_character.ChangeAIState("Aiming", true);
                }

                if (m_character.aiControl)
                {
                    //锁定对象近战范围的更加细化判断,但是首先我们需要判断近战的距离是否足够大,如果足够相近我们没必要进行这样的判断
                    int collideMask = m_character.Layer == GameLayer.Player ? GameLayer.BitEnemy : GameLayer.BitPlayer;
                    // Uses the same opposing-layer mask as the attack state. Any collider within
                    // lockTargetRange sends an AI-controlled player to Attack with isFire set.
                    Collider[] colliders = Physics.OverlapSphere(m_character.GetTransform().position, m_character.lockTargetRange, collideMask);
                    if (colliders.Length > 0)
                    {
                        m_character.ChangeAIState("Attack", true);
                        m_character.isFire = true;
                        return;
                    }
                }
            }
            else if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
            {
                Enemy enemy = (Enemy)m_character;

                // A living hatred target overrides any lock and starts a chase at once.
                if (m_character.hatredTarget != null && m_character.hatredTarget.Alive())
                {
                    m_character.lockedTarget = m_character.hatredTarget;
                    m_character.ChangeAIState("Chase", true);
                    return;
                }
                else
                {
                    //根据lock状态取不同的攻击点
                    if (m_character.lockedTarget == null || !m_character.lockedTarget.Alive())
                    {
                        m_character.lockedTarget = GameBattle.Instance.GetTargetByLockType(m_character);
                    }

                    if (m_character.lockedTarget != null)
                    {
                        // Squared distance is compared with squared guardRange, e.g. guardRange 5
                        // chases targets closer than 5 units (squared 25).
                        float distance = (m_character.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude;

                        if (distance < m_character.guardRange * m_character.guardRange)
                        {
                            m_character.ChangeAIState("Chase", true);
                            return;
                        }
                    }
                }
            }
        }
    }
}
