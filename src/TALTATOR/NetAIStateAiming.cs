/*
 * Aiming state for a character's upper body. Each frame it plays the aim clip for the character's
 * animation direction, then chooses whether to switch to Attack, MovingAttack or Idle from flags
 * on Character. While moving with an AreaFiring weapon, or with a Snipe weapon whose facing is not
 * locked, it walks at half speed and, for the local player, retargets the camera. Otherwise the
 * lower body plays an idle clip.
 */
using UnityEngine;

namespace TALTATOR
{
	public class NetAIStateAiming:AIState {
        private Character m_character;

        private float m_timer = 0f;

		private Weapon m_currentRangedWeapon;
		
		public NetAIStateAiming(Character character, string name):base(character, name) {
            m_character = character;
        }

		protected override void OnEnter() {
			m_timer = 0f;

			m_currentRangedWeapon = m_character.m_weaponManager.CurrentRangedWeapon;
			// Without a ranged weapon there is nothing to aim, so the state switches to Idle at
			// once. The movement check in OnUpdate dereferences m_currentRangedWeapon and relies
			// on this switch.
			if (m_currentRangedWeapon == null)
			{
				m_character.ChangeAIState("Idle", true);
			}

		}

		protected override void OnUpdate(float deltaTime) {
			m_timer += deltaTime;

			if (!m_character.isLockFaceDirection)
			{
				m_character.FaceDirection = m_character.MoveDirection;
			}

			Defined.ANIM_DIR curDir = m_character.GetAnimDir();
			bool back = m_character.isAnimBack();
			switch (curDir)
			{
				case Defined.ANIM_DIR.RIGHT:
					m_character.SkeletonAnimUp.AnimationPlay("Aim");
					break;
				case Defined.ANIM_DIR.BACK:
					m_character.SkeletonAnimUp.AnimationPlay("AimBack");
					break;
				case Defined.ANIM_DIR.BACK45:
					m_character.SkeletonAnimUp.AnimationPlay("AimBack45");
					break;
				case Defined.ANIM_DIR.FRONT:
					m_character.SkeletonAnimUp.AnimationPlay("AimFront");
					break;
				case Defined.ANIM_DIR.FRONT45:
					m_character.SkeletonAnimUp.AnimationPlay("AimFront45");
					break;
			}

			//本次攻击时间范围内,进入攻击状态
			if (m_character.isShootOnce)
			{
				// isShootOnce takes priority over the rest of the frame: the state hands over to
				// MovingAttack or Attack and returns before the aiming and movement checks.
				if (m_character.isMove)
                {
                    m_character.ChangeAIState("MovingAttack", true);
                }
                else
                {
                    m_character.ChangeAIState("Attack", true);
				}
				
				return;
			}

			// Leaving for Idle does not return here, so the movement and lower-body code below
			// still runs this frame.
			if (!m_character.isAiming)
			{
				//退出瞄准状态
				m_character.ChangeAIState("Idle", true);
			}

			if (m_character.isMove)
            {
				if (m_currentRangedWeapon.m_operationType == Defined.WeaponOperationType.AreaFiring ||
				    (m_currentRangedWeapon.m_operationType == Defined.WeaponOperationType.Snipe &&
				    !m_character.isLockFaceDirection))
				{
					// The camera follows only for the local player, and only while the camera is
					// not in its Idle state.
					if (m_character.isLocalPlayer && GameLogic.Instance.CameraState != GameLogic.CameraStateType.Idle)
					{
						GameLogic.Instance.CameraMoveTarget = m_character.GetTransform();
						GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToTarget;
					}

                    if (back)
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("MoveBack", true, false, m_character.MoveSpeed / 5f);
                    }
                    else
                    {
                        m_character.SkeletonAnimDown.AnimationPlay("Move", true, false, m_character.MoveSpeed / 5f);
                    }

					// The velocity passed is the normalized direction times half of MoveSpeed,
					// e.g. 5 for MoveSpeed 10, while the leg clip receives MoveSpeed / 5 (2 in
					// that case).
					m_character.Motion.Move(m_character.MoveDirection.normalized * m_character.MoveSpeed / 2f,
						deltaTime);
					return;
				}
            }

            if (back)
            {
                m_character.SkeletonAnimDown.AnimationPlay("IdleBack", true);
            }
            else
            {
                m_character.SkeletonAnimDown.AnimationPlay("Idle", true);
            }
		}
	}
}
