/*
 * Network-driven movement state that pulls the character's transform toward MoveTargetPosition by
 * interpolation instead of stepping through Motion.Move. It picks Move or MoveBack from the angle
 * of the remaining offset and switches to Attack on fire and to Idle when movement stops. While
 * airborne it plays Idle but does not leave the state.
 */
namespace TALTATOR
{
    using UnityEngine;

    internal class NetAIStateMovePosition : AIState
    {
        Character m_character;
        float m_moveRate = 8.0f;

        public NetAIStateMovePosition(Character character, string name)
            : base(character, name)
        {
            m_character = character;
        }


        public float speed { get; set; }

        protected override void OnEnter()
        {
            if (m_character.objectType == Character.OBJECT_TYPE.PLAYER)
            {
                m_character.AnimationPlay("Move", true);
            }
        }

        protected override void OnExit()
        {
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (m_character.isFire)
            {
                m_character.ChangeAIState("Attack", true);
            }
            else
            {
                if (m_character.isMove)
                {
                    // Facing is set before MoveDirection is recomputed below, so it uses the
                    // previous frame's direction.
                    m_character.FaceDirection = m_character.MoveDirection;

                    m_character.MoveDirection = m_character.MoveTargetPosition - m_character.GetTransform().position;
                    // Moves a fraction syncPositionRate * Time.deltaTime of the remaining gap each
                    // frame; with rate 10 at 0.02 s that is 20%, so the position closes in
                    // gradually rather than snapping.
                    m_character.GetTransform().position = Vector3.Lerp(m_character.GetTransform().position, m_character.MoveTargetPosition, m_character.syncPositionRate * Time.deltaTime);
                    float angle = Vector3.Angle(Vector3.right, m_character.MoveDirection);

                    // Ground status is checked explicitly because the position is written directly
                    // rather than moved through Motion.
                    m_character.Motion.CheckGroundStatus();

                    if (m_character.Motion.isGrounded)
                    {
                        // Strictly greater than 90, so movement straight along z is not flipped.
                        m_character.FlipX = angle > 90.0f;

                        if (angle > 30.0f && angle < 150.0f)
                        {
                            if (m_character.MoveDirection.z > 0.0f)
                            {
                                m_character.AnimationPlay("MoveBack", true);
                            }
                            else
                            {
                                m_character.AnimationPlay("Move", true);
                            }
                        }
                        else
                        {
                            m_character.AnimationPlay("Move", true);
                        }
                    }
                    else
                    {
                        m_character.AnimationPlay("Idle", true);
                    }
                }
                else
                {
                    m_character.ChangeAIState("Idle", true);
                }
            }
        }
    }
}
