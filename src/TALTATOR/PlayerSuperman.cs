/*
 * Sets up a hero that uses the base player setup and looks up its SkillRelease state without
 * attaching any handler.
 */
namespace TALTATOR
{
    using UnityEngine;

    public class PlayerSuperman : Player
    {
        private DataConf.Conf_PassiveSkillData m_passiveSkillData;
        private GameObject m_skillWhirwind;

        public PlayerSuperman()
        {
        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);
            AIState state = base.GetAIState("SkillRelease");
        }
    }
}
