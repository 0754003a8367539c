/*
 * Applies a knockback as an AI state. SetRepel stores the push distance, its duration and a
 * direction flattened onto the ground plane. OnEnter restarts the clock and plays the hit
 * animation. Each OnUpdate then moves a time-proportional share of the distance until the duration
 * is used up, then hands control back to the previous AI state.
 */
using UnityEngine;
namespace TALTATOR {
    /// <summary>
    /// Knockback: pushes the character distance along direction (on the ground plane) over time
    /// seconds, then goes back to the last state.
    /// </summary>
    public class AIStateRepel : AIState {
        private Character m_character;
        private float m_distance;
        private float m_time;
        private float m_timer;
        private Vector3 m_direction;
        public AIStateRepel(Character character, string name) : base(character, name) {
            m_character = character;
        }
        public void SetRepel(float distance, float time, Vector3 direction) {
            m_distance = distance;
            m_time = time;
            // Zeroing y before normalizing keeps the push horizontal; a purely vertical direction
            // becomes a zero vector, so nothing moves.
            direction.y = 0f;
            m_direction = direction.normalized;
            m_timer = 0f;
        }
        protected override void OnEnter() {
            m_timer = 0f;
            m_character.AnimationPlay("Under_fire", false, -1);
        }
        protected override void OnUpdate(float deltaTime) {
            // The last frame is clamped so the total never passes distance: time 0.5, timer 0.45,
            // deltaTime 0.1 gives step 0.05, a move of a tenth of distance. Time 0 moves nothing
            // and exits on the first update.
            float step = m_time > 0f ? Mathf.Min(deltaTime, m_time - m_timer) : 0f;
            if (step > 0f) {
                m_character.GetTransform().Translate(m_direction * (m_distance * step / m_time), Space.World);
            }
            m_timer += deltaTime;
            if (m_timer >= m_time) {
                m_character.ChangeToLastAIState();
            }
        }
    }
}
