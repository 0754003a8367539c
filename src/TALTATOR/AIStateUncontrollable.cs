/*
 * Suspends a character's decisions for a set time. While active it turns off needLerpingPos and
 * does nothing else. After the duration given to SetTime it returns to the default state; with no
 * time set (-1) it stays until something else changes the state. Exit restores lerping and clears
 * the time.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateUncontrollable : AIState {
        private float m_time = -1.0f;
        private float m_timer;
        private Character m_character;
        public AIStateUncontrollable(Character obj, string name) : base(obj, name) {
            this.m_character = obj;
        }
        public void SetTime(float time) {
            this.m_time = time;
            this.m_timer = 0.0f;
        }
        protected override void OnEnter() {
            m_timer = 0.0f;
            m_character.needLerpingPos = false;
        }
        protected override void OnExit() {
            // Because the time is reset to -1 here, a later entry without a fresh SetTime waits
            // with no time limit.
            m_time = -1.0f;
            m_character.needLerpingPos = true;
        }
        protected override void OnUpdate(float deltaTime) {
            if (m_time != -1.0f) {
                m_timer += deltaTime;
                if (m_timer >= m_time) {
                    m_character.ChangeToDefaultAIState();
                }
            }
        }
    }
}
