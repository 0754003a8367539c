/*
 * Walks a character back to its ReturnPosition at returnMoveSpeed while an endless god time is
 * running. On exit it restores the speed saved on entry, clears both targets and ends the god
 * time.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateReturn : AIState {
        Character m_character;
        public AIStateReturn(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            // The speed in use before entering is saved so that OnExit can restore it after the
            // return speed.
            m_originalMoveSpeed = m_character.MoveSpeed;
            m_character.MoveSpeed = m_character.returnMoveSpeed;
            m_character.SetGodTime(float.MaxValue);
        }
        protected override void OnExit() {
            m_character.MoveSpeed = m_originalMoveSpeed;
            m_character.lockedTarget = null;
            m_character.hatredTarget = null;
            m_character.SetGodTime(0);
        }
        private float m_originalMoveSpeed;
        protected override void OnUpdate(float deltaTime) {
            Vector3 pos = m_character.ReturnPosition;
            Vector3 dir = pos - m_character.GetTransform().position;
            dir = new Vector3(dir.x, dir.y, 0);
            float sqrtMag = dir.sqrMagnitude;
            // Arrival means within 0.2 units (0.2 squared is 0.04), ignoring z.
            if (sqrtMag < 0.04f) {
                m_character.ChangeToDefaultAIState();
                return;
            } else {
                m_character.FaceTo(pos);
                m_character.AnimationPlay("Move", true, -1);
                m_character.GetTransform().Translate(dir.normalized * m_character.MoveSpeed * deltaTime);
            }
        }
    }
}
