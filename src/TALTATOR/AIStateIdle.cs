/*
 * Keeps a character in its idle animation and decides when to leave idle. A local player switches
 * to Move when it has move input. An enemy chases its hatred target while that target is alive;
 * otherwise it looks up a target and chases it once that target is within guardRange.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateIdle : AIState {
        Character m_character;
        public AIStateIdle(Character character, string name):base(character, name) {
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
            // Only direction comes from the arguments; speed is taken from the character's
            // MoveSpeed.
            this.speed = m_character.MoveSpeed;
        }
        float m_timer;
        float m_animPlayTime;
        protected override void OnEnter() {
            m_timer = 0.0f;
            m_character.AnimationPlay("Idle", true, -1);
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            // Idle is replayed each update except while the hit animation is showing, so a hurt
            // reaction is not cut short.
            if (!m_character.AnimationPlaying("Under_fire")) {
                m_character.AnimationPlay("Idle", true, -1);
            }
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                if (m_character.isMove) {
                    m_character.ChangeAIState("Move", true);
                }
            } else if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY) {
                // Hatred takes priority over distance: a living hatred target becomes the locked
                // target and starts a chase from any range.
                if ((m_character.hatredTarget != null) && (m_character.hatredTarget.Alive())) {
                    m_character.lockedTarget = m_character.hatredTarget;
                    m_character.ChangeAIState("Chase", true);
                    return;
                } else {
                    if ((m_character.lockedTarget == null) || (!m_character.lockedTarget.Alive())) {
                        m_character.lockedTarget = GameBattle.Instance.GetTargetByLockType(m_character);
                    }
                    if (m_character.lockedTarget != null) {
                        // Example: guardRange 4 starts a chase for a target within 4 units
                        // (squared 16); a target farther away stays locked while the enemy keeps
                        // idling.
                        if ((m_character.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude < m_character.guardRange * m_character.guardRange) {
                            m_character.ChangeAIState("Chase", true);
                            return;
                        }
                    }
                }
            }
        }
    }
}
