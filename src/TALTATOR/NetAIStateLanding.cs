/*
 * Landing state: on entry, players play the Idle animation, and rigidbody gravity is switched on
 * both on entry and on exit. OnUpdate is empty, so this state never leaves on its own.
 */
using UnityEngine;

namespace TALTATOR
{
    internal class NetAIStateLanding : AIState
    {
        private Character m_character;

        public NetAIStateLanding(Character character, string name) : base(character, name) {
            m_character = character;
        }

        protected override void OnEnter()
        {

            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
            {
                m_character.AnimationPlay("Idle", true);
            }

            m_character.GetRigidbody().useGravity = true;
        }

        protected override void OnExit()
        {
            m_character.GetRigidbody().useGravity = true;

        }
        protected override void OnUpdate(float deltaTime)
        {
        }
    }
}
