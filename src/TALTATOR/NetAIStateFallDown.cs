/*
 * Falling state. Each frame it moves the character along MoveDirection through Motion and rechecks
 * grounding, switching to the default AI state once grounded. On entry, players switch to the Idle
 * animation.
 */
using UnityEngine;

namespace TALTATOR
{
    internal class NetAIStateFallDown : AIState
    {
        private Character m_character;
        private float m_velocityY;
        private float m_fallDistance;
        private float m_gravity = 9.8f;

        public NetAIStateFallDown(Character character, string name) : base(character, name) {
            m_character = character;
        }

        protected override void OnEnter()
        {
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
            {
                m_character.AnimationPlay("Idle", true);
            }
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate(float deltaTime)
        {
            // Move runs before CheckGroundStatus, so isGrounded reflects the position after this
            // frame's movement.
            m_character.Motion.Move(m_character.MoveDirection, deltaTime);
            m_character.Motion.CheckGroundStatus();

            if (m_character.Motion.isGrounded)
            {
                m_character.ChangeToDefaultAIState();
            }
        }
    }
}
