/*
 * Movement state that, each update, hands off to another state when the character is firing or
 * aiming, and otherwise moves the character along MoveDirection through Motion and plays a
 * lower-body (SkeletonAnimDown) Move or MoveBack loop. Playback speed is MoveSpeed / 5.
 * curWeaponType holds the weapon type seen on the previous frame, or -1 for none. The third
 * animation argument is true only on the frame that value changes. The state leaves for Idle when
 * movement stops and for FallDown when the character is not grounded; in Survival mode OnEnter
 * does nothing, so curWeaponType keeps whatever value it last had.
 */
namespace TALTATOR
{
    using UnityEngine;

    internal class NetAIStateMove : AIState
    {
        Character m_character;

        public NetAIStateMove(Character character, string name)
            : base(character, name)
        {
            m_character = character;
        }

        /// <summary>
        /// direction and speed are only written by SetMove; OnUpdate steers from
        /// m_character.MoveDirection instead.
        /// </summary>
        public Vector3 direction { get; set; }
        public float speed { get; set; }

        #region 移动方向和速度设置
        /// <summary>
        /// Stores the requested direction; speed is filled from the character's MoveSpeed.
        /// </summary>
        public void SetMove(Vector3 direction, float speed)
        {
            this.direction = direction;
            this.speed = m_character.MoveSpeed;
        }

        /// <summary>
        /// Either -1 (no weapon in use) or the int value of the current weapon's m_weaponType; it
        /// starts at 0 and is compared every moving frame to detect a weapon switch.
        /// </summary>
        private int curWeaponType = 0;

        protected override void OnEnter()
        {
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                if (m_character.objectType == Character.OBJECT_TYPE.PLAYER)
                {
                    // Animation speed factor is MoveSpeed / 5, so a MoveSpeed of 10 plays the loop
                    // at 2x.
                    m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                }

                if (m_character.m_weaponManager.CurrentUseWeapon != null)
                {
                    // Seeding curWeaponType here means the first update after entry does not count
                    // the current weapon as a change.
                    curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
                }
                else
                {
                    curWeaponType = -1;
                }
            }
        }

        protected override void OnExit()
        {
        }
        #endregion

        protected override void OnUpdate(float deltaTime)
        {
            // Checks run in priority order: fire first, then aim, then movement, so a firing
            // character never reaches the movement code this frame.
            if (m_character.isFire)
            {
                m_character.ChangeAIState("MovingAttack", true);
            }
            else if (m_character.isAiming)
            {
                // Lower body is set to Idle before the switch, so the Aiming state starts from a
                // standing pose.
                m_character.SkeletonAnimDown.AnimationPlay("Idle", true, false);
                m_character.ChangeAIState("Aiming", true);
            }
            else
            {
                if (m_character.isMove)
                {
                    // FaceDirection follows the raw MoveDirection, so facing matches the direction
                    // used for the flip and clip choice below.
                    m_character.FaceDirection = m_character.MoveDirection;

                    // The direction is normalized, so the stick magnitude does not change the
                    // step; Motion.Move receives a unit vector plus deltaTime.
                    m_character.Motion.Move(m_character.MoveDirection.normalized, deltaTime);

                    // Vector3.Angle is unsigned (0 to 180), so only the x component decides left
                    // or right: (1,0,0) gives 0, (0,0,1) gives 90, (-1,0,0) gives 180.
                    float angle = Vector3.Angle(Vector3.right, m_character.MoveDirection);

                    if (m_character.Motion.isGrounded)
                    {
                        // Flips at exactly 90 degrees too, so pure forward or back movement along
                        // z shows the flipped sprite.
                        m_character.FlipX = angle >= 90f;

                        // The 30 to 150 degree band covers movement mostly along z; for example
                        // (0.5,0,1) gives about 63 degrees and falls inside it.
                        if (angle > 30.0f && angle < 150.0f)
                        {
                            // Positive z plays MoveBack and negative z plays Move; directions
                            // outside the band always play Move.
                            if (m_character.MoveDirection.z > 0.0f)
                            {
                                // Each of the three weapon checks below works the same way:
                                // unchanged weapon state passes false, and a change (to no weapon
                                // or to another type) updates curWeaponType and passes true once.
                                if (m_character.m_weaponManager.CurrentUseWeapon == null)
                                {
                                    if (curWeaponType != -1)
                                    {
                                        curWeaponType = -1;
                                        m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, true, m_character.MoveSpeed / 5f);
                                    }
                                    else
                                    {
                                        m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, m_character.MoveSpeed / 5f);
                                    }
                                }
                                else if (curWeaponType == (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType)
                                {
                                    m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, m_character.MoveSpeed / 5f);
                                }
                                else
                                {
                                    curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
                                    m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, true, m_character.MoveSpeed / 5f);
                                }
                            }
                            else
                            {
                                if (m_character.m_weaponManager.CurrentUseWeapon == null)
                                {
                                    if (curWeaponType != -1)
                                    {
                                        curWeaponType = -1;
                                        m_character.SkeletonAnimDown.AnimationPlay("Move", true, true, m_character.MoveSpeed / 5f);
                                    }
                                    else
                                    {
                                        m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                                    }
                                }
                                else if (curWeaponType == (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType)
                                {
                                    m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                                }
                                else
                                {
                                    curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
                                    m_character.SkeletonAnimDown.AnimationPlay("Move", true, true, m_character.MoveSpeed / 5f);
                                }
                            }
                        }
                        else
                        {
                            // Mostly sideways movement always uses the Move clip, with the same
                            // weapon-change handling.
                            if (m_character.m_weaponManager.CurrentUseWeapon == null)
                            {
                                if (curWeaponType != -1)
                                {
                                    curWeaponType = -1;
                                    m_character.SkeletonAnimDown.AnimationPlay("Move", true, true, m_character.MoveSpeed / 5f);
                                }
                                else
                                {
                                    m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                                }
                            }
                            else if (curWeaponType == (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType)
                            {
                                m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                            }
                            else
                            {
                                curWeaponType = (int)m_character.m_weaponManager.CurrentUseWeapon.m_weaponType;
                                m_character.SkeletonAnimDown.AnimationPlay("Move", true, true, m_character.MoveSpeed / 5f);
                            }
                        }
                    }
                    else
                    {
                        // This runs after Motion.Move has already applied this frame's step.
                        m_character.ChangeAIState("FallDown", true);
                    }
                }
                else
                {
                    // Reached only when neither fire nor aim is set and the character has stopped
                    // moving.
                    m_character.ChangeAIState("Idle", true);
                }
            }
        }
    }
}
