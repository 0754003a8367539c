using UnityEngine;
namespace TALTATOR {
    /// <summary>
    /// One state of an object's FSM. The owner's UpdateFSM asks NextState() after each update and
    /// switches when it is another instance; changes are queued with NextState(state). A state with
    /// no subclass runs the function given to SetCustomFunc in each phase.
    /// </summary>
    public class AIState {
        public enum AIPhase {
            Enter,
            Update,
            Exit
        }
        public delegate void CustomFunc(AIPhase phase);

        protected OMH2ActiveObject m_owner;
        private AIState m_nextState;
        private CustomFunc m_customFunc;

        public string name;
        // Never remembered as the last state (the owner goes back to the state before it).
        public bool enterOnly;
        // An inactive state is refused by ChangeAIState.
        public bool active = true;
        public string animName = string.Empty;

        public AIState(OMH2ActiveObject owner, string name) {
            m_owner = owner;
            this.name = name;
            m_nextState = this;
        }
        public AIState NextState() {
            return m_nextState;
        }
        public void NextState(AIState state) {
            m_nextState = state;
        }
        public void SetCustomFunc(CustomFunc func) {
            m_customFunc = func;
        }
        public void Enter() {
            // OnEnter may queue a change, so the state is reset to itself first.
            m_nextState = this;
            OnEnter();
        }
        public void Update(float deltaTime) {
            OnUpdate(deltaTime);
        }
        public void Exit() {
            OnExit();
        }
        protected virtual void OnEnter() {
            if (m_customFunc != null) {
                m_customFunc(AIPhase.Enter);
            }
        }
        protected virtual void OnUpdate(float deltaTime) {
            if (m_customFunc != null) {
                m_customFunc(AIPhase.Update);
            }
        }
        protected virtual void OnExit() {
            if (m_customFunc != null) {
                m_customFunc(AIPhase.Exit);
            }
        }
    }
}
