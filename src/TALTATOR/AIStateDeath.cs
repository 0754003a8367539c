/*
 * Plays the death animation once, lowers the squad's alive count on entry, and calls OnDeathOver a
 * single time after the animation finishes, then does nothing until the state changes.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateDeath : AIState {
        Character m_character;
        /// <summary>
        /// Set once the death animation has ended, so OnDeathOver is not called again on later
        /// updates.
        /// </summary>
        bool m_bWaitingRes;
        public AIStateDeath(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            m_bWaitingRes = false;
            m_character.AnimationPlay("Death", false, -1);
            GameBattle.Instance.GetSquadController().aliveMemberCount--;
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            if (m_bWaitingRes) {
                return;
            }
            if (!m_character.AnimationPlaying("Death")) {
                m_bWaitingRes = true;
                m_character.OnDeathOver();
            }
        }
    }
}
