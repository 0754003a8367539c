/*
 * Attack-while-moving state that layers upper-body (SkeletonAnimUp) attack clips over lower-body
 * (SkeletonAnimDown) movement. In Survival mode, the melee and shoot flags drive the weapon
 * manager's current melee or ranged weapon, and the clip is chosen from GetAnimDir or isAnimBack.
 * In other modes the character locks the nearest enemy within lockTargetRange and attacks through
 * attackPermit and doAttack, either in range or on a timer. After the attack logic, an exit check
 * returns to Move once the attack flags are cleared, the clip named in animName has finished and
 * m_fireOnceTimer has run out. Movement is applied last; stopping hands off to Attack and leaving
 * the ground hands off to FallDown.
 */
namespace TALTATOR
{
    using UnityEngine;

    internal class NetAIStateMovingAttack : AIState
    {
        Character m_character;

        /// <summary>
        /// Counts time since entry or since the last timed attack; compared with animInterruptTime
        /// in the non-Survival path.
        /// </summary>
        private float m_timer;
        private float m_animTimeScale;

        private bool m_fire;
        private float m_fireTimer;

        private float m_fireTimeInAnimation = 0.2f;

        public NetAIStateMovingAttack(Character character, string name)
            : base(character, name)
        {
            m_character = character;
        }

        private bool m_bAttack = false;
        private bool m_thisIsAValidShootOnceAttack = false;
        /// <summary>
        /// Set only on Survival entry from isMelee or isMeleeOnce, and kept for the whole stay. It
        /// blocks ranged shooting and chooses which exit check runs; non-Survival entry does not
        /// reset it.
        /// </summary>
        private bool m_thisIsAMeleeAttack = false;
        /// <summary>
        /// Direction of the last re-aim clip played while the ranged weapon could not fire, so that
        /// clip is replayed only when the direction changes; it is not reset on entry.
        /// </summary>
        Defined.ANIM_DIR lastAnimDir = Defined.ANIM_DIR.RIGHT;

        // 射击持续时间
        float m_fireOnceTimer = 0f;
        // 站立射击的动画混合时间
        float fireOnceAimMixTime = 0.25f;

        /// <summary>
        /// direction and speed are only written by SetMove; OnUpdate reads
        /// m_character.MoveDirection instead.
        /// </summary>
        public Vector3 direction { get; set; }
        public float speed { get; set; }

        public void SetMove(Vector3 direction, float speed)
        {
            this.direction = direction;
            this.speed = m_character.MoveSpeed;
        }

        protected override void OnEnter()
        {
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                if (m_character.objectType == Character.OBJECT_TYPE.PLAYER)
                {
                    // Outside Survival, a player's lower body starts the Move loop at MoveSpeed /
                    // 5.
                    m_character.SkeletonAnimUp.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                }
            }

            m_bAttack = false;
            // Position lerping stays off while in this state; OnExit turns it back on.
            m_character.needLerpingPos = false;
            // Starts the 0.3 s window that OnUpdate counts down.
            m_character.attackInMoveTime = 0.3f;
            m_timer = 0.0f;

            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                if (m_character.attackPermit())
                {
                    bool playAttack = true;
                    // 行走中射击, 不是被锁定的对象则播放射击动画
                    int layer = m_character.Layer == GameLayer.Player ? GameLayer.BitEnemy : GameLayer.BitPlayer;
                    // Searches the opposing side's layer: a character on the Player layer looks
                    // for BitEnemy, any other character for BitPlayer.
                    Collider[] hitColliders = Physics.OverlapSphere(m_character.GetTransform().position, m_character.lockTargetRange, layer);
                    if (hitColliders.Length > 0)
                    {
                        // Only the first collider is examined; if it is bound to a living object,
                        // the entry attack is skipped.
                        OMH2BindObject boconent = hitColliders[0].gameObject.GetComponent<OMH2BindObject>();

                        if (boconent != null)
                        {
                            OMH2ActiveObject hitObject = boconent.GetObject() as OMH2ActiveObject;
                            if (hitObject.Alive())
                            {
                                playAttack = false;
                            }
                        }
                    }

                    if (playAttack)
                    {
                        m_bAttack = true;
                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                        m_character.doAttack();
                    }
                }
            }
            else
            {
                // In Survival, melee versus ranged is decided once here from the character's
                // flags.
                m_thisIsAValidShootOnceAttack = false;
                if (m_character.isMelee || m_character.isMeleeOnce)
                {
                    m_thisIsAMeleeAttack = true;
                }
                else
                {
                    m_thisIsAMeleeAttack = false;
                }
            }


            // One-shot attacks start the linger timer at fireOnceAimMixTime (0.25), so the state
            // stays about 0.25 s after the attack ends; continuous attacks start it at 0 so the
            // exit can happen right away.
            if (m_character.isMeleeOnce || m_character.isShootOnce)
            {
                m_fireOnceTimer = fireOnceAimMixTime;
            }
            else
            {
                m_fireOnceTimer = 0.0f;
            }
        }

        protected override void OnExit()
        {
            // Clears the lock-on target, restores position lerping and releases the facing lock.
            m_character.lockedTarget = null;
            m_character.needLerpingPos = true;

            m_character.isLockFaceDirection = false;
        }

        protected override void OnUpdate(float deltaTime)
        {
            m_timer += deltaTime;

            // 上半身动画时间内防止下一个射击动作
            if (m_character.attackInMoveTime > 0.0f)
            {
                // Counted down only here, and it may end slightly below zero.
                m_character.attackInMoveTime -= deltaTime;
            }

            // 获得动画方向(根据摇杆瞄准的平面向量)
            if (!m_character.isLockFaceDirection)
            {
                // Facing is updated before GetAnimDir and isAnimBack are read, so they reflect
                // this frame's direction unless facing is locked.
                m_character.FaceDirection = m_character.MoveDirection;
            }

            Defined.ANIM_DIR animDir = m_character.GetAnimDir();
            bool animBack = m_character.isAnimBack();
            Vector3 animDirVec = m_character.FaceDirection;

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                // 近战攻击 =============================
                if (m_character.isMelee || m_character.isMeleeOnce)
                {
                    // Melee runs only if the entry decided on melee; holding melee flags after a
                    // ranged entry does nothing here.
                    if (m_thisIsAMeleeAttack)
                    {
                        {
                            // 没有武器的情况
                            if (m_character.m_weaponManager.CurrentMeleeWeapon == null)
                            {
                                // Without a melee weapon, the character-level attackPermit and
                                // doAttack are used, and animBack picks Attack or AttackBack;
                                // animName records the clip for the exit check.
                                if (m_character.attackPermit())
                                {
                                    m_character.doAttack();

                                    if (animBack)
                                    {
                                        animName = "AttackBack";
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack", false);
                                    }
                                    else
                                    {
                                        animName = "Attack";
                                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                                    }
                                }
                                else if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackFront") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackFront45")
                                    )
                                {
                                    // When no attack is allowed and none of the five attack clips
                                    // is playing, the upper layer is emptied so only the
                                    // lower-body animation shows.
                                    m_character.SkeletonAnimUp.SetEmptyAnimation();
                                }

                                // The one-shot flag is consumed and the linger timer restarted, so
                                // the exit check can begin counting down.
                                if (m_character.isMeleeOnce)
                                {
                                    m_character.isMeleeOnce = false;
                                    m_fireOnceTimer = fireOnceAimMixTime;
                                }
                            }
                            // 有武器攻击的情况
                            else
                            {
                                Weapon meleeWeapon = m_character.m_weaponManager.CurrentMeleeWeapon;

                                // With a melee weapon, the weapon's own AttackPermit and
                                // StartAttack are used instead of the character's doAttack.
                                if (meleeWeapon.AttackPermit())
                                {
                                    if (animBack)
                                    {
                                        animName = "AttackBack";
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack", false);
                                    }
                                    else
                                    {
                                        animName = "Attack";
                                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                                    }

                                    meleeWeapon.StartAttack();
                                }
                                else if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackFront") &&
                                        !m_character.SkeletonAnimUp.AnimationPlaying("AttackFront45")
                                    )
                                {
                                    m_character.SkeletonAnimUp.SetEmptyAnimation();
                                }

                                if (m_character.isMeleeOnce)
                                {
                                    m_character.isMeleeOnce = false;
                                    m_fireOnceTimer = fireOnceAimMixTime;
                                }
                            }
                        }
                    }
                }

                // 射击 ========================
                if (m_character.isShoot || m_character.isShootOnce)
                {
                    // Ranged attacks require a non-melee entry and a current ranged weapon.
                    if (!m_thisIsAMeleeAttack && m_character.m_weaponManager.CurrentRangedWeapon != null)
                    {
                        Weapon rangedWeapon = m_character.m_weaponManager.CurrentRangedWeapon;

                        if (rangedWeapon.AttackPermit())
                        {
                            // Maps each of the five ANIM_DIR values to its clip and starts it only
                            // if it is not already playing, so held fire does not restart the clip
                            // every frame; any other value leaves animName unchanged.
                            switch (animDir)
                            {
                                case Defined.ANIM_DIR.RIGHT:
                                    animName = "Attack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.BACK:
                                    animName = "AttackBack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.BACK45:
                                    animName = "AttackBack45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack45", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.FRONT:
                                    animName = "AttackFront";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.FRONT45:
                                    animName = "AttackFront45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront45"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront45", false);
                                    }
                                    break;
                            }

                            // StartAttack then Fire run on every frame the weapon permits an
                            // attack.
                            rangedWeapon.StartAttack();
                            rangedWeapon.Fire();

                            // 单发子弹
                            if (m_character.isShootOnce)
                            {
                                m_thisIsAValidShootOnceAttack = true;
                                m_fireOnceTimer = fireOnceAimMixTime;
                            }
                        }
                        // 没法攻击的情况
                        else if (lastAnimDir != animDir)
                        {
                            // While the weapon cannot fire, the aim clip is replayed only when the
                            // direction changes; lastAnimDir is updated only here, not when
                            // firing.
                            lastAnimDir = animDir;
                            switch (animDir)
                            {
                                case Defined.ANIM_DIR.RIGHT:
                                    animName = "Attack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.BACK:
                                    animName = "AttackBack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.BACK45:
                                    animName = "AttackBack45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack45", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.FRONT:
                                    animName = "AttackFront";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront", false);
                                    }
                                    break;
                                case Defined.ANIM_DIR.FRONT45:
                                    animName = "AttackFront45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront45"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront45", false);
                                    }
                                    break;
                            }
                        }

                        // The one-shot flag is cleared after this frame's attempt whether or not
                        // the weapon fired.
                        if (m_character.isShootOnce)
                        {
                            m_thisIsAValidShootOnceAttack = true;
                            m_character.isShootOnce = false;
                            m_fireOnceTimer = fireOnceAimMixTime;
                        }

                    }
                }
            }
            else
            {
                // 锁定人物自动最近目标, 自动删除已经没有的目标
                if (m_character.lockedTarget == null)
                {
                    // A new nearest enemy is searched only when none is locked; losing range
                    // clears the lock below, so the next frame searches again.
                    m_character.lockedTarget = m_character.GetNeareastEnemy(m_character.GetTransform().position, m_character.lockTargetRange);
                }

                if (m_character.isServerPlayer && !Util.s_serverJoinBattle)
                {
                    // A server-side player does not lock targets until s_serverJoinBattle is set.
                    m_character.lockedTarget = null;
                }

                if (m_character.isMove)
                {
                    // When moving, the animation direction starts from MoveDirection and is
                    // replaced by the target direction if a living target is locked.
                    animDirVec = m_character.MoveDirection;
                }

                if (m_character.lockedTarget != null && m_character.lockedTarget.Alive())
                {
                    // Aims at the target's melee point for this character rather than its
                    // transform position.
                    Vector3 targetPos = m_character.lockedTarget.GetMeleePoint(m_character);
                    animDirVec = targetPos - m_character.GetTransform().position;

                    m_character.FaceDirection = animDirVec.normalized;

                    // 有目标且可以攻击时的攻击
                    float distSqrt = animDirVec.sqrMagnitude;

                    float collisionSphere = m_character.shootAble ? 0.5f : 0.5f;

                    // Compares squared distances to avoid a square root: with attackRange 3 the
                    // limit is (3 - 0.5)^2 = 6.25, so a target 2 units away (4) is in range.
                    if (distSqrt < (m_character.attackRange - collisionSphere) * (m_character.attackRange - collisionSphere))
                    {
                        m_character.FaceTo(m_character.lockedTarget);

                        if (m_character.attackPermit())
                        {
                            m_bAttack = true;
                            m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                            m_character.doAttack();
                        }
                    }
                    else
                    {
                        m_bAttack = false;
                        // Out of range, the lock is dropped and the code falls back to a free
                        // attack.
                        m_character.lockedTarget = null;

                        // Free attacks need attackPermit plus either the fire flag or m_timer
                        // reaching animInterruptTime; with animInterruptTime 0.5 and no fire
                        // input, at most one starts every 0.5 s.
                        if (m_character.attackPermit() && (m_character.isFire || m_timer >= m_character.animInterruptTime))
                        {
                            m_timer = 0.0f;
                            m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                            m_character.doAttack();
                        }
                    }
                }
                else
                {
                    m_bAttack = false;

                    // Same timed fallback when there is no living locked target.
                    if (m_character.attackPermit() && (m_character.isFire || m_timer >= m_character.animInterruptTime))
                    {
                        m_timer = 0.0f;
                        m_character.SkeletonAnimUp.AnimationPlay("Attack", false);
                        m_character.doAttack();
                    }
                }
            }

            // 近战分支
            if (m_thisIsAMeleeAttack)
            {
                // 若不是近战类型武器意味, 近战结束
                if (!m_character.isMelee &&
                    !m_character.isMeleeOnce &&
                    !m_character.SkeletonAnimUp.AnimationPlaying(animName)
                )
                {
                    // Counts down with Time.deltaTime rather than the deltaTime argument; a 0.25 s
                    // timer at 60 fps lasts about 15 frames.
                    if (m_fireOnceTimer > 0f)
                    {
                        m_fireOnceTimer -= Time.deltaTime;
                    }

                    if (m_fireOnceTimer <= 0f)
                    {
                        // The upper layer is cleared before switching so Move starts without an
                        // attack overlay.
                        m_character.SkeletonAnimUp.SetEmptyAnimation();
                        // 回到行走状态
                        m_character.ChangeAIState("Move", true);
                    }
                }
            }
            else
            {
                // 不是射击类型武器, 射击结束
                if (!m_character.isShoot &&
                    !m_character.isShootOnce &&
                    !m_character.SkeletonAnimUp.AnimationPlaying(animName)
                )
                {
                    // Ranged exit waits for both shoot flags to be cleared and the animName clip
                    // to finish, then runs the same linger countdown.
                    if (m_fireOnceTimer > 0f)
                    {
                        m_fireOnceTimer -= Time.deltaTime;
                    }

                    if (m_character.m_weaponManager.CurrentUseWeapon != null)
                    {
                        // The fire effect is finished on every frame the exit conditions hold,
                        // including frames while the timer is still running.
                        m_character.m_weaponManager.CurrentUseWeapon.FinishFireEffect();
                    }

                    if (m_fireOnceTimer <= 0f)
                    {
                        m_character.SkeletonAnimUp.SetEmptyAnimation();
                        // 回到行走状态
                        m_character.ChangeAIState("Move", true);
                    }
                }
            }

            // 射击时的位移处理(奔跑射击), 首先要有按键触摸
            if (m_character.isMove)
            {
                // Movement still applies while attacking, using the normalized MoveDirection.
                m_character.Motion.Move(m_character.MoveDirection.normalized, deltaTime);

                if (m_character.Motion.isGrounded)
                {
                    // Lower body picks MoveBack or Move from isAnimBack, so the legs match the
                    // upper-body facing.
                    if (animBack)
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, m_character.MoveSpeed / 5f);
                    }
                    else
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                    }
                }
                else
                {
                    // FallDown is requested after this frame's step has been applied.
                    m_character.ChangeAIState("FallDown", true);
                }
            }
            else
            {
                if (animBack)
                {
                    // When not moving, the lower body is set to an idle pose first and control
                    // then passes to the Attack state.
                    m_character.SkeletonAnimDown.AnimationPlay("IdleBack", true, false);
                }
                else
                {
                    m_character.SkeletonAnimDown.AnimationPlay("Idle", true, false);
                }

                m_character.ChangeAIState("Attack", true);
            }
        }
    }
}
