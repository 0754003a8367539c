/*
 * Plays the hit reaction once on entry and, as soon as it is no longer playing, puts the character
 * back into the state it was in before, through ChangeToLastAIState.
 */
using UnityEngine;
namespace TALTATOR {
    class AIStateHurt : AIState {
        Character m_character;
        public AIStateHurt(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            m_character.AnimationPlay("Under_fire", false, -1);
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            if (!m_character.AnimationPlaying("Under_fire")) {
                m_character.ChangeToLastAIState();
            }
        }
    }
}
