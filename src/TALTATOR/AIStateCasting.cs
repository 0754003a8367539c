/*
 * Runs a timed flag pickup or putback for a character as one state of its AI state machine.
 * SetCasting supplies the kind and the duration. Each update first leaves the state on
 * castingInterrupt, or when the flag situation makes the cast pointless. It then advances a 0-to-1
 * progress value that the local player's flag UI shows. When progress reaches 1 in offline mode,
 * the game logic is told to pick up or put back the flag. Firing or moving switches to Attack or
 * Move, and leaving the state always hides the casting UI.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateCasting : AIState {
        public enum CastingType {
            PickupFlag,
            PutbackFlag,
        }

        CastingType m_castingType;
        /// <summary>
        /// A value of -1 means no cast is timing; it is put back to -1 once the cast completes, so
        /// the completion branch runs once per SetCasting.
        /// </summary>
        private float m_time = -1.0f;
        private float m_timer;
        private Character m_character;

        public AIStateCasting(Character obj, string name) : base(obj, name) {
            this.m_character = obj;
        }
        public void SetCasting(CastingType type, float time) {
            this.m_castingType = type;
            this.m_time = time;
            this.m_timer = 0.0f;
        }
        protected override void OnEnter() {
            m_character.AnimationPlay("Idle", true, -1);
            // OnEnter resets the timer but not m_time, so a duration set by SetCasting before
            // entering is kept; clearing castingInterrupt stops a stale interrupt from cancelling
            // the new cast on its first update.
            m_timer = 0.0f;
            m_character.castingInterrupt = false;
        }
        protected override void OnExit() {
            UIFlagModeManager.Instance.DisableCasting();
        }
        protected override void OnUpdate(float deltaTime) {
            if (m_character.castingInterrupt) {
                m_character.ChangeToDefaultAIState();
                return;
            }

            if (m_castingType == CastingType.PickupFlag) {
                // For pickup, Team2 checks the red flag's carrier id and every other team checks
                // the blue one; a non-empty id means someone already carries it, so the cast is
                // dropped.
                if (m_character.groupType == Defined.GroupType.Team2) {
                    if (GameLogic.Instance.flagRedOnPlayerId != string.Empty) {
                        m_character.ChangeToDefaultAIState();
                    }
                } else {
                    if (GameLogic.Instance.flagBlueOnPlayerId != string.Empty) {
                        m_character.ChangeToDefaultAIState();
                    }
                }
            } else if (m_castingType == CastingType.PutbackFlag) {
                if (m_character.groupType == Defined.GroupType.Team2) {
                    if (GameLogic.Instance.isFlagBlueInBase) {
                        m_character.ChangeToDefaultAIState();
                    }
                } else {
                    if (GameLogic.Instance.isFlagRedInBase) {
                        m_character.ChangeToDefaultAIState();
                    }
                }
            }
            if (m_time != -1.0f) {
                // Progress is a fraction of the duration: with m_time 2 s and 0.5 s frames,
                // m_timer rises by 0.25 per update and reaches 1 after four updates.
                m_timer += deltaTime / m_time;
                if (m_character.isLocalPlayer) {
                    UIFlagModeManager.Instance.Casting(m_timer);
                }
                if (m_timer >= 1) {
                    // Clearing m_time here stops the timer, so the pickup or putback request is
                    // issued only once.
                    m_time = -1.0f;
                    if (m_castingType == CastingType.PickupFlag) {
                        // The result is applied here only in offline mode; otherwise completion
                        // only stops the timer.
                        if (Util.s_offlineMode) {
                            GameLogic.Instance.PickupFlag(m_character.uid, 0);
                        }
                    } else if (m_castingType == CastingType.PutbackFlag) {
                        if (Util.s_offlineMode) {
                            GameLogic.Instance.PutbackFlag(m_character.uid);
                        }
                    }
                }
            }
            // Fire is checked before move, but neither returns, so with both set the Move request
            // is issued last.
            if (m_character.isFire) {
                m_character.ChangeAIState("Attack", true);
            }
            if (m_character.isMove) {
                m_character.ChangeAIState("Move", true);
            }
        }
    }
}
