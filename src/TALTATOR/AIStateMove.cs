/*
 * Moves a character along its MoveDirection at MoveSpeed while isMove is set, and switches to Idle
 * as soon as it is cleared.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateMove : AIState {
        Character m_character;
        public AIStateMove(Character character, string name) : base(character, name) {
            m_character = character;
        }
        public Vector3 direction {
            get;
            set;
        }
        public float speed {
            get;
            set;
        }
        public void SetMove(Vector3 direction, float speed) {
            this.direction = direction;
            // OnUpdate reads MoveDirection and MoveSpeed from the character, not these two
            // properties.
            this.speed = m_character.MoveSpeed;
        }
        protected override void OnEnter() {
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                m_character.AnimationPlay("Move", true, -1);
            }
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            if (m_character.isMove) {
                // Normalizing makes the input's length irrelevant: MoveSpeed 3 over a 0.02 s frame
                // always moves 0.06 units.
                m_character.GetTransform().Translate(m_character.MoveDirection.normalized * m_character.MoveSpeed * deltaTime);
            } else {
                m_character.ChangeAIState("Idle", true);
            }
        }
    }
}
