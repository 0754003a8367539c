/*
 * Runs a warrior hero whose unique skill shows a whirlwind child object and slows the hero to the
 * skill's configured speed while the SkillRelease AI state runs. Initialize attaches
 * OnSkillRelease to that state and hides the whirlwind. Enter stores the speed difference and Exit
 * adds it back, so the two phases must pair up for the hero's speed to be restored.
 */
namespace TALTATOR
{
    using UnityEngine;

    public class PlayerWarrior : Player
    {
        private DataConf.Conf_PassiveSkillData m_passiveSkillData;
        private bool m_passiveSkillEnable;
        private float m_passiveSKillAddDmg;
        private float m_skillChangeSpeed;
        private GameObject m_skillWhirwind;

        public PlayerWarrior()
        {
        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);
            AIState state = base.GetAIState("SkillRelease");
            state.SetCustomFunc(new AIState.CustomFunc(this.OnSkillRelease));
            // The prefab needs a child named skillWhirlwind. If it is missing, Find returns null
            // and reading gameObject throws.
            this.m_skillWhirwind = base.GetTransform().Find("skillWhirlwind").gameObject;
            this.m_skillWhirwind.SetActive(false);
        }

        protected override void LoadResources()
        {
            base.LoadResources();
            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.Hit01, -1, -1);
            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.H001_skill01, -1, -1);
        }

        private void OnSkillRelease(AIState.AIPhase phase)
        {
            // Non-unique skills skip every phase here, including Exit.
            if (!heroSkillManager.isUniqueSKill)
            {
                return;
            }

            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    this.m_skillWhirwind.SetActive(true);
                    SetVisible(true, false);
                    DataConf.Conf_RoleData confHeroData = DataCenter.Conf().GetConfHeroData(base.roleIndex);
                    DataConf.Conf_UniqueSkillData uniqueSkillData = DataCenter.Conf().GetUniqueSkillData(confHeroData.uniqueSkill);
                    // For example, a move speed of 6 and a skill speed of 2 store a difference of
                    // 4, and subtracting it leaves MoveSpeed at 2.
                    this.m_skillChangeSpeed = base.MoveSpeed - uniqueSkillData.speed;
                    base.MoveSpeed -= this.m_skillChangeSpeed;
                    return;

                case AIState.AIPhase.Update:
                    break;

                default:
                    break;
            }
            // Enter has already returned, so only the Exit phase reaches this restore of speed and
            // visibility.
            if (phase == AIState.AIPhase.Exit)
            {
                this.m_skillWhirwind.SetActive(false);
                SetVisible(true, true);
                MoveSpeed += this.m_skillChangeSpeed;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        public override int hp
        {
            get
            {
                return base.hp;
            }
            set
            {
                base.hp = value;
            }
        }
    }
}
