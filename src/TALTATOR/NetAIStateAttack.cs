/*
 * Attack state with two paths, chosen by the game mode in DataCenter. In Survival mode, OnEnter
 * only records whether this entry is a melee attack. OnUpdate then plays melee or directional
 * ranged clips on the upper body, starts and fires weapons when their AttackPermit allows, and
 * clears the one-shot isMeleeOnce and isShootOnce flags. In other modes, OnEnter may launch a
 * melee attack, and OnUpdate locks the nearest enemy, then closes in or attacks. Both paths share
 * an exit rule back to Idle, and moving with melee input or non-Snipe ranged input hands over to
 * MovingAttack.
 */
using UnityEngine.Networking;
using UnityEngine;

namespace TALTATOR
{
    public class NetAIStateAttack : AIState
    {
        private Character m_character;
        private float m_timer = 0f;
        private float m_animTimeScale;

        private bool m_fire;

        private float m_fireTimeInAnimation = 0.2f;
        private float m_fireTimer;

        private bool m_bAttack=false;//表示 正常派人攻击动作段

        private bool m_thisIsAValidShootOnceAttack=false;

        /// <summary>
        /// Fixed in OnEnter for Survival mode. It decides whether ranged input is ignored in this
        /// entry and which input flags the exit check at the end of OnUpdate waits on.
        /// </summary>
        private bool m_thisIsAMeleeAttack=false;

		/// <summary>
		/// The direction for which the refused-fire branch last replayed a clip. OnEnter does not
		/// reset it, so it carries over between entries.
		/// </summary>
		private Defined.ANIM_DIR lastAnimDir;

        public NetAIStateAttack(Character character, string name):base(character, name) {
            m_character = character;
        }

        protected override void OnEnter()
        {
            m_bAttack = false;

            // Paired with OnExit, which sets it back to true.
            m_character.needLerpingPos = false;
			
		    // Restarts at 0.3 seconds on every entry; OnUpdate counts it down while the state is
		    // active.
		    m_character.attackInMoveTime = 0.3f;

            m_timer = 0f;

            // Angle from +X to the facing direction. At 90° or more the sprite flips, and strictly
            // between 30° and 150° a positive z picks IdleBack. Example: facing (0,0,1) is 90°, so
            // it flips and plays IdleBack; facing (1,0,0.2) is about 11°, so it plays Idle
            // unflipped.
            float angle = Vector3.Angle(Vector3.right, m_character.FaceDirection);
       		m_character.FlipX = angle >= 90f;
        	
            if(angle>30 && angle<150)
            {
                if(m_character.FaceDirection.z>0)
                {	
                    m_character.SkeletonAnimDown.AnimationPlay("IdleBack",true,true);
                }
                else
                {
                    m_character.SkeletonAnimDown.AnimationPlay("Idle",true,true);
                }
            }
            else
            {
                m_character.SkeletonAnimDown.AnimationPlay("Idle",true,true);
            }

            //近战技能
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                // Outside Survival mode, the attack starts on entry only if attackPermit allows it
                // and no living object lies within lockTargetRange on the opposing layer.
                if (m_character.attackPermit())
                {
                    //近战技能释放前的附近锁定判定,如果有敌人 相对无层冲突(大于0)是Character类型的 并且 gameObjectPoint.GetObject().Alive()是存活的
                    // 则不能释放(因为疾跑状态下也会自动播放攻击动画可能暗中tempTarget为空则无法进入攻击状态)
                    //case1. 不允许的状态
                    bool canPlayAttack = true;
                    // The layer picks the opposing side's mask: the player layer checks the enemy
                    // layer and any other layer checks the player layer.
                    int collideMask = m_character.Layer == GameLayer.Player ? GameLayer.BitEnemy : GameLayer.BitPlayer;
                    Collider[] colliders = Physics.OverlapSphere(m_character.GetTransform().position, m_character.lockTargetRange, collideMask);
                    // Only colliders[0] is examined; any other colliders inside the sphere are not
                    // checked.
                    if (colliders.Length > 0)
                    {
                        //没有找到锁定点对应的那个绑定对象,有/无碰撞都合理
                        //(有碰撞易理解 无碰撞,目标待检测点没有碰撞器件或者碰撞器没有绑定gameObjectPoint对象也合理)
                        OMH2BindObject gameObjectPoint = colliders[0].gameObject.GetComponent<OMH2BindObject>();
                        // A collider without an OMH2BindObject does not block the attack.
                        if (gameObjectPoint != null)
                        {
                            //有这个对象的源对象类型的检测
                            OMH2ActiveObject obj = gameObjectPoint.GetObject() as OMH2ActiveObject;
                            if (obj.Alive())
                            {
                                //case2. 不允许的状态
                                canPlayAttack = false;
                            }
                        }
                    }
                    if (canPlayAttack)
                    {
                        m_bAttack = true;
                        m_character.SkeletonAnimUp.AnimationPlay("Attack");

                        m_character.doAttack();
                    }
                }
            }
            else //生存模式
            {
                // In Survival mode attacks are driven from OnUpdate; on entry only the melee or
                // ranged choice is fixed.
                m_thisIsAValidShootOnceAttack = false;
                if ( m_character.isMelee || m_character.isMeleeOnce )
                {
                    m_thisIsAMeleeAttack = true;
                }
                else
                {
                    m_thisIsAMeleeAttack = false;
                }
            }
			//近战技能(-----------------------------结束-----------------------------)
		}

        protected override void OnExit()
        {
            // Clears the lock so the next entry searches again, and releases the facing lock. In
            // offline mode isFire is also dropped, because Idle switches back to Attack whenever
            // isFire is set.
            m_character.lockedTarget = null;
            m_character.needLerpingPos = true;

            if (Util.s_offlineMode)
            {
                m_character.isFire = false;
            }
            else if (m_character.isLocalPlayer)
            {
            }
            m_character.isLockFaceDirection = false;
        }



        protected override void OnUpdate(float deltaTime)
        {
            m_timer += deltaTime;

			// Melee input always hands over to MovingAttack while moving. Ranged input does so
			// only with a non-Snipe ranged weapon, so a Snipe weapon or no ranged weapon keeps
			// this state.
			if ( m_character.isMove ) 
			{
				//只有开火,因为射击类型也是有convey的
				if (m_character.isMelee || m_character.isMeleeOnce)
				{
                    m_character.ChangeAIState("MovingAttack", true);
                    return; //退出
				}
				else if (m_character.isShoot || m_character.isShootOnce)
                {
                    Weapon weaponTemp = m_character.m_weaponManager.CurrentRangedWeapon;

                    //case:01 沿路攻击类型
                    if (weaponTemp!=null && weaponTemp.m_operationType != Defined.WeaponOperationType.Snipe)
                    {
                        m_character.ChangeAIState("MovingAttack", true);
                        return; //退出
                    }
				}
			}

			//convey到移动攻击状态的剩余时间
			if (m_character.attackInMoveTime > 0)
				m_character.attackInMoveTime -= deltaTime;
			
			// Facing follows movement unless it is locked.
			if(!m_character.isLockFaceDirection)
			{
			   m_character.FaceDirection = m_character.MoveDirection;
			}
			
			Defined.ANIM_DIR curDir=m_character.GetAnimDir();
			bool back=m_character.isAnimBack();
			
			//生存模式一般是手动
			if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
			{

                //近战技能
                if ( m_character.isMelee || ( m_character.isMeleeOnce && m_thisIsAMeleeAttack )  )
                {
                    // Without a melee weapon, the attack uses the character's own attackPermit and
                    // doAttack. With a melee weapon, the weapon's AttackPermit and StartAttack are
                    // used instead. In both cases, when the attack is refused and neither attack
                    // clip is playing, the upper body returns to its idle clip.
                    if (m_character.m_weaponManager.CurrentMeleeWeapon == null)
                    {
                        //处理空手攻击时起手没有通过AnimationPermit的问题
                        if (m_character.attackPermit())
                        {
                            m_character.doAttack();

                            if (back)
                            {
                                animName = "AttackBack";
                                m_character.SkeletonAnimUp.AnimationPlay("AttackBack");
                            }
                            else
                            {
                                animName = "Attack";
                                m_character.SkeletonAnimUp.AnimationPlay("Attack");
                            }
							
							if (m_character.isMeleeOnce)
							{
								m_character.isMeleeOnce = false;
							}
						}
						else if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack") && !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack") )
						{
							if (back)
							{
								animName = "IdleBack";
								m_character.SkeletonAnimUp.AnimationPlay("IdleBack");
							}
							else
							{
								animName = "Idle";
								m_character.SkeletonAnimUp.AnimationPlay("Idle");
							}
						}

						//这个 if 有点冗余
						if (m_character.isMeleeOnce)
						{
							m_character.isMeleeOnce = false;
						}
                    }
                    else
                    {
                        Weapon weaponMeleeTemp = m_character.m_weaponManager.CurrentMeleeWeapon;
                        if (weaponMeleeTemp.AttackPermit())
                        {
                            if (back)
                            {
                                animName = "AttackBack";
                                m_character.SkeletonAnimUp.AnimationPlay("AttackBack");
                            }
                            else
                            {
                                animName = "Attack";
                                m_character.SkeletonAnimUp.AnimationPlay("Attack");
                            }
							
							//决定 外一次 fire武器 ,进入头被随后的设计有问题
							weaponMeleeTemp.StartAttack(); //很可能是调用fire
							
						}else if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack") && !m_character.SkeletonAnimUp.AnimationPlaying("AttackBack") ){
							if (back)
							{
								animName = "IdleBack";
								m_character.SkeletonAnimUp.AnimationPlay("IdleBack");
							}
							else
							{
								animName = "Idle";
								m_character.SkeletonAnimUp.AnimationPlay("Idle");
							}
						}

						// isMeleeOnce is cleared whether or not the attack was permitted, so a
						// single press gets one try.
						if (m_character.isMeleeOnce)
						{
							m_character.isMeleeOnce = false;
						}
					}
                }

				//射击类型的地方如果这个地方
                if ( m_character.isShoot || m_character.isShootOnce )
                {
                    //非纯radia 但为 MemoryInMelee的 情况true,下不继续射击类型的攻击
                    if (!(m_thisIsAMeleeAttack))
                    {

                        //远程攻击
                        if (m_character.m_weaponManager.CurrentRangedWeapon != null)  //远程攻击
                        {
                            // Ranged fire needs a non-melee entry and a current ranged weapon.
                            // isShootOnce is cleared further down even when there is no ranged
                            // weapon.
                            Weapon weaponRangeTemp = m_character.m_weaponManager.CurrentRangedWeapon;

                            // On a permitted frame, the directional clip starts only if it is not
                            // already playing, so held fire does not restart it. StartAttack and
                            // Fire then run on every permitted frame.
                            if (weaponRangeTemp.AttackPermit()) {

                                switch (curDir) {
								case Defined.ANIM_DIR.RIGHT:
									animName = "Attack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("Attack");
                                    }

									break;
                                case Defined.ANIM_DIR.BACK:
                                    animName="AttackBack";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying ("AttackBack")) {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack");
                                    }

									break;
                                case Defined.ANIM_DIR.BACK45:
                                    animName = "AttackBack45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackBack45");
                                    }

									break;
                                case Defined.ANIM_DIR.FRONT:
                                    animName = "AttackFront";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront"))
                                    {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront");
                                    }

									break;
                                case Defined.ANIM_DIR.FRONT45:    
                                    animName="AttackFront45";
                                    if (!m_character.SkeletonAnimUp.AnimationPlaying ("AttackFront45")) {
                                        m_character.SkeletonAnimUp.AnimationPlay("AttackFront45");
                                    }

									break;
                                }
                                weaponRangeTemp.StartAttack();
                                weaponRangeTemp.Fire();
                            }
                            else
                            {
								//不允许攻击的时候的自动状态切换
								if (lastAnimDir != curDir)
								{
									lastAnimDir = curDir;
									
									switch (curDir)
									{
										case Defined.ANIM_DIR.RIGHT:
											animName = "Attack";
											if (!m_character.SkeletonAnimUp.AnimationPlaying("Attack"))
											{
												m_character.SkeletonAnimUp.AnimationPlay("Attack");
											}

											break;
										case Defined.ANIM_DIR.BACK:
											animName="AttackBack";
											if (!m_character.SkeletonAnimUp.AnimationPlaying ("AttackBack")) {
												m_character.SkeletonAnimUp.AnimationPlay("AttackBack");
											}

											break;
										case Defined.ANIM_DIR.BACK45:
											animName = "AttackBack45";
											if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackBack45"))
											{
												m_character.SkeletonAnimUp.AnimationPlay("AttackBack45");
											}

											break;
										case Defined.ANIM_DIR.FRONT:
											animName = "AttackFront";
											if (!m_character.SkeletonAnimUp.AnimationPlaying("AttackFront"))
											{
												m_character.SkeletonAnimUp.AnimationPlay("AttackFront");
											}

											break;
										case Defined.ANIM_DIR.FRONT45:    
											animName="AttackFront45";
											if (!m_character.SkeletonAnimUp.AnimationPlaying ("AttackFront45")) {
												m_character.SkeletonAnimUp.AnimationPlay("AttackFront45");
											}

											break;
									}
								}
                            }

                            if (m_character.isShootOnce)
                            {
                                m_thisIsAValidShootOnceAttack = true;
                            }
                        }

                        if (m_character.isShootOnce)
                        {
                            m_character.isShootOnce = false;
                        }
						
                    }
                }//射击类型的地方如果这个地方

                // In Survival mode the lower body always idles here; movement is left to the
                // MovingAttack hand-over at the top of OnUpdate.
                if (back)
                {
                    m_character.SkeletonAnimDown.AnimationPlay("IdleBack", true);
                }
                else
                {
                    m_character.SkeletonAnimDown.AnimationPlay("Idle", true);
                }
            }
			else
			{ //cop模式
				#region 非生存模式
				if (m_character.lockedTarget == null)
				{
					// A lock, once found, is kept across frames until OnExit clears it.
					m_character.lockedTarget = m_character.GetNeareastEnemy(m_character.GetTransform().position, m_character.lockTargetRange);
				}
				
				//如果自己和目标还没有加入战局，那么不要考虑就算目标进入攻击范围，自己也不能发起攻击
				//客户端角色attack时不受此条件限制
				//还没有加入战局
				if (m_character.isServerPlayer && !Util.s_serverJoinBattle)
				{
					m_character.lockedTarget = null;
				}

				if(m_character.lockedTarget!=null && m_character.lockedTarget.Alive())
				{
					// 如果已经在攻击其中一个目标了，则不换目标				
					Vector3 targetPosition = m_character.lockedTarget.GetMeleePoint(m_character);
					Vector3 offet = targetPosition - m_character.GetTransform().position;
					// distance is a squared length, so it is compared with the squared reach,
					// attackRange minus 0.5 (attackRadius is 0.5 either way). For example,
					// attackRange 3 attacks within 2.5 units, a squared distance of 6.25.
					float distance = offet.sqrMagnitude;
					
					float attackRadius=(m_character.shootAble?0.5f:0.5f);
					if(distance < (m_character.attackRange-attackRadius) * (m_character.attackRange-attackRadius) )
					{
						// Within reach the character turns to the target and attacks whenever
						// attackPermit allows.
						m_character.FaceTo(m_character.lockedTarget);
						if(m_character.attackPermit())
						{
							m_bAttack = true;
							m_character.SkeletonAnimUp.AnimationPlay("Attack");
							
							m_character.doAttack();
						}
						else if(!m_character.SkeletonAnimDown.AnimationPlaying("Attack"))
						{
						}
					}
					else
					{
						m_bAttack = false;
					
						// Out of reach, the transform is moved toward the melee point at MoveSpeed
						// per second, but only while the Attack clip is not playing, so a swing
						// finishes before the chase resumes.
						if(!m_character.SkeletonAnimUp.AnimationPlaying("Attack"))
						{
							m_character.MoveDirection = offet;
							m_character.GetTransform().Translate(offet.normalized * m_character.MoveSpeed * deltaTime, Space.World);
							
							if(back)
							{
								m_character.SkeletonAnimDown.AnimationPlay("MoveBack",true,false,m_character.MoveSpeed/5f);
							}
							else
							{
								m_character.SkeletonAnimDown.AnimationPlay("Move",true,false,m_character.MoveSpeed/5f);
							}
						}
					}
				}
				else
				{
					m_bAttack = false;
	
					//想要播放攻击动画
					if (m_character.attackPermit())
					{
						// With no living target, the Attack clip replays when isFire is set or
						// once animInterruptTime has passed, and each replay resets m_timer.
						if (m_character.isFire || (m_timer >= m_character.animInterruptTime))
						{
							m_timer = 0f;

							m_character.SkeletonAnimUp.AnimationPlay("Attack", false, true);
							
							m_character.doAttack();
						}
					}
				}
				#endregion
			}


            #region 状态进入外面出来的基础策略

            //没有动画播放的时候要变成idle状态, 这种情况存在持续时间较长的动画被较短时间的攻击动画中断的时候这是我们要注意的
            //一个典型的场景是sword双击的情况CPU感觉性能是走不通的,最上面的switch对动画本质的理解的确不能算是前面判断中的一个正确的观点可以跳过
            //但攻击状态不能在动画过程中点击其他可能指定间隔的async动画,例如jump,又由于player存在默认状态的复位所以这个改动会导致该类问题全面爆发
            //此外存在攻击状态
            //由于攻击动画和被攻击的动画之间的完成性差异比较大,有的武器系列动画完成性非常
			
			if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
			{
				// Survival exit: once the input flags for this entry are off and the clip in
				// animName has stopped, the upper body is cleared and the state returns to Idle. A
				// ranged exit also ends the current weapon's fire effect.
				if (m_thisIsAMeleeAttack)
                {
                    if (!m_character.isMelee && !m_character.isMeleeOnce && !m_character.SkeletonAnimUp.AnimationPlaying(animName))
                    {
                        m_character.SkeletonAnimUp.SetEmptyAnimation();
                        m_character.ChangeAIState("Idle", true);
                    }
                }
                else
                {
                    //原因 NetAIStateIdle -> NetAIStateAttack([attack action 初始]) -> (NetAIStateIdle)
                    if (!m_character.isShoot && !m_character.isShootOnce && !m_character.SkeletonAnimUp.AnimationPlaying(animName))
                    {

                        m_character.SkeletonAnimUp.SetEmptyAnimation();
                        m_character.ChangeAIState("Idle", true);
                        if (m_character.m_weaponManager.CurrentUseWeapon != null)
                        {
                            m_character.m_weaponManager.CurrentUseWeapon.FinishFireEffect();
                        }
                    }
                }
            }
            else
            {
                //中断状态--->"Attack" 动画是近战动作 "Attacking" 可能是射击动作
                if (!m_character.isFire && !m_character.SkeletonAnimUp.AnimationPlaying("Attack") &&
                    (m_timer >= m_character.animInterruptTime))
                {
                    //清理上按半身部
                    m_character.SkeletonAnimUp.SetEmptyAnimation();
                    m_character.ChangeAIState("Idle", true);
                }
            }

            #endregion 状态进入外面出来的基础策略

        }//update
    }
}
