/*
 * Defines a hero whose overrides all pass straight to Player. OnSkillRelease is empty, and it is
 * never attached to the SkillRelease state that Initialize looks up.
 */
namespace TALTATOR
{
    using UnityEngine;

    public class PlayerThor : Player
    {
        private float m_passiveSKillAddDmg;
        private float m_skillChangeSpeed;

        public PlayerThor()
        {
        }

        private void OnSkillRelease(AIState.AIPhase phase)
        {
        }

        protected override void LoadResources()
        {
            base.LoadResources();
        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);
            AIState state = base.GetAIState("SkillRelease");
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        public override void HitResult(HitResultInfo result)
        {
            base.HitResult(result);
        }
    }
}
