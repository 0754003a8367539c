/*
 * Moves a character toward its locked target until it can attack, and drops the chase when the
 * target is out of reach. Each update fetches the target again from GameBattle. For the local
 * player it also enforces a tether to the squad slot: straying too far from BoundPoint, or falling
 * behind a moving squad, sends it to SquadReturn, and a squad target replaces its own. Distances
 * are compared squared, and when Util.s_zAxis is off only the x gap counts. Ranged characters
 * switch to Attack inside shootRange, and melee ones switch within 0.2 of the target's melee
 * point; otherwise the character faces the target and walks on.
 */
using UnityEngine;
namespace TALTATOR {
    public class AIStateChase : AIState {
        Character m_character;
        public AIStateChase(Character character, string name) : base(character, name) {
            m_character = character;
        }
        protected override void OnEnter() {
            // Only the local player restores OriginalMoveSpeed here, undoing speeds set by other
            // states such as the squad speed from SquadGuard.
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                m_character.AnimationPlay("Move", true, -1);
                m_character.MoveSpeed = m_character.OriginalMoveSpeed;
            }
        }
        protected override void OnExit() {
        }
        protected override void OnUpdate(float deltaTime) {
            SquadController squadController = GameBattle.Instance.GetSquadController();
            // The target is fetched fresh on every update, so an earlier lock survives only if
            // GetTargetByLockType returns it again or the squad supplies one.
            m_character.lockedTarget = GameBattle.Instance.GetTargetByLockType(m_character);
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                Vector3 point = m_character.BoundPoint.position;
                Vector3 dir = point - m_character.GetTransform().position;
                dir = new Vector3(dir.x, dir.y, 0);
                float sqrtMag = dir.sqrMagnitude;
                // 2.25 is 1.5 squared, so the local player may be at most 1.5 units (x and y only)
                // from its slot before returning to formation.
                if (sqrtMag > 2.25f) {
                    m_character.ChangeAIState("SquadReturn", true);
                    return;
                } else {
                    if (squadController.State == SquadController.SquadControllerStateType.SquadControllerStateMove) {
                        // An angle above 90 degrees between the squad-to-player offset and the
                        // squad's move direction means the player is behind the heading, so it
                        // clears both targets and rejoins.
                        float angle = Vector3.Angle(m_character.GetTransform().position - squadController.GetTransform().position, squadController.MoveDirection);
                        if (angle > 90.0f) {
                            m_character.ChangeAIState("SquadReturn", true);
                            m_character.lockedTarget = null;
                            m_character.hatredTarget = null;
                            return;
                        }
                    }
                    if (squadController.lockedTarget != null) {
                        m_character.lockedTarget = squadController.lockedTarget;
                    }
                }
            }
            if ((m_character.lockedTarget == null) || (!m_character.lockedTarget.Alive())) {
                if (m_character.lockedTarget == null) {
                    m_character.lockedTarget = null;
                    m_character.ChangeToDefaultAIState();
                    return;
                }
            }
            if (m_character.lockedTarget != null) {
                float sqrMag = (m_character.lockedTarget.GetTransform().position - m_character.GetTransform().position).sqrMagnitude;
                if (!Util.s_zAxis) {
                    sqrMag = Mathf.Abs(m_character.lockedTarget.GetTransform().position.x - m_character.GetTransform().position.x);
                    sqrMag *= sqrMag;
                }
                // Example: chaseRange 3 and shootRange 2 give range 5, so a target farther than 5
                // units (squared 25) is abandoned; without auto attack the local player only
                // chases within 1.5 units.
                float range = m_character.chaseRange + m_character.shootRange;
                if (!Util.s_autoAttack && m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_LOCAL_PLAYER) {
                    range = 1.5f;
                }
                if (sqrMag > range * range) {
                    m_character.lockedTarget = null;
                    m_character.hatredTarget = null;
                    m_character.ChangeAIState("SquadReturn", true);
                    return;
                }
            }

            // lockedTarget is non-null from here on, because the null case returned above.
            Vector3 pos = m_character.lockedTarget.GetTransform().position;
            Vector3 diff = pos - m_character.GetTransform().position;
            float disSqrt = diff.sqrMagnitude;
            if (!Util.s_zAxis) {
                disSqrt = Mathf.Abs(pos.x - m_character.GetTransform().position.x);
                disSqrt *= disSqrt;
            }

            // Enemies also have their own leash and go to Return, not SquadReturn, once the target
            // is beyond chaseRange in x and y.
            if (m_character.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY) {
                diff = new Vector3(diff.x, diff.y, 0);
                disSqrt = diff.sqrMagnitude;
                if (!Util.s_zAxis) {
                    disSqrt = Mathf.Abs(pos.x - m_character.GetTransform().position.x);
                    disSqrt *= disSqrt;
                }

                if (disSqrt > m_character.chaseRange * m_character.chaseRange) {
                    m_character.lockedTarget = null;
                    m_character.hatredTarget = null;
                    m_character.ChangeAIState("Return", true);
                    return;
                }
            }
            if (m_character.shootAble) {
                diff = new Vector3(diff.x, diff.y, 0);
                disSqrt = diff.sqrMagnitude;
                if (!Util.s_zAxis) {
                    disSqrt = Mathf.Abs(pos.x - m_character.GetTransform().position.x);
                    disSqrt *= disSqrt;
                }

                // Subtracting 0.5 from the squared range keeps the attacker a little inside it:
                // shootRange 3 attacks when the squared distance is under 8.5, about 2.92 units. A
                // target closer than shootRangeLimitMin cannot be shot, so the lock is dropped.
                if (disSqrt < m_character.shootRange * m_character.shootRange - 0.5f && diff.sqrMagnitude >= m_character.shootRangeLimitMin * m_character.shootRangeLimitMin) {
                    m_character.ChangeAIState("Attack", true);
                    return;
                } else if (diff.sqrMagnitude < m_character.shootRangeLimitMin * m_character.shootRangeLimitMin) {
                    m_character.lockedTarget = null;
                    m_character.ChangeToDefaultAIState();
                    return;
                }
            } else {
                pos = m_character.lockedTarget.GetMeleePoint(m_character);
                diff = pos - m_character.GetTransform().position;
                diff = new Vector3(diff.x, diff.y, 0);
                disSqrt = diff.sqrMagnitude;
                // 0.04 is 0.2 squared, so a melee character attacks once it is within 0.2 units of
                // the melee point the target assigns to it.
                if (disSqrt < 0.04f) {
                    m_character.ChangeAIState("Attack", true);
                    return;
                }
            }


            m_character.FaceTo(m_character.lockedTarget);
            m_character.AnimationPlay("Move", true, -1);
            // With the z axis on, the character walks along the last computed offset; otherwise it
            // walks straight right for Team1 and left for any other group, whatever the target's
            // y.
            if (Util.s_zAxis) {
                m_character.GetTransform().Translate(diff.normalized * m_character.MoveSpeed * deltaTime);
            } else {
                Vector3 dir = m_character.groupType == Defined.GroupType.Team1 ? Vector3.right : Vector3.left;
                m_character.GetTransform().Translate(dir * m_character.MoveSpeed * deltaTime);
            }

        }
    }
}
