/*
 * Hero subclass of Player with no mechanics of its own. Its LoadResources, Update and HitResult
 * overrides only call the base versions, and Initialize runs Player.Initialize before looking up
 * the "SkillRelease" state.
 */
using UnityEngine;

namespace TALTATOR
{
    public class PlayerLoki : Player
    {
        #region variables
        float m_passiveSKillAddDmg;
        /// <summary>
        /// 一技能被动影响(角色点射一次提高射速)
        /// </summary>
        float m_skillChangeSpeed;
        #endregion

        public PlayerLoki()
        {
        }

        void OnSkillRelease(AIState.AIPhase phase)
        {

        }

        protected override void LoadResources()
        {
            base.LoadResources();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize(GameObject prefab)
        {
            // Player.Initialize has to run first, since it creates the timer manager and
            // fightingList that the inherited Update and OnHit use.
            base.Initialize(prefab);
            AIState state = GetAIState("SkillRelease");
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        /// <summary>
        /// 被击中调用
        /// </summary>
        /// <param name="result"></param>
        public override void HitResult(HitResultInfo result)
        {
            base.HitResult(result);
        }

    }
}
