/*
 * Runs a shaman hero whose chain-lightning skill jumps from the hero to up to three nearest
 * enemies, then plays out as a timed run of pooled lightning segments. LoadResources builds a pool
 * of 30 segment effects under one shared parent, and Initialize hooks OnSkillRelease into the
 * "SkillRelease" AI state. During the skill's Update phase, OnSkillRelease places segments one
 * unit apart along each hop and records, for each target, the index of the last segment of its
 * hop. Update then calls DoLightningEffect every frame, which emits the segments in order and hits
 * each target when its marker segment fires. The three cursors m_activeLightningIndex,
 * m_lightningEmitIndex and m_targetHitIndex are shared by these methods and are reset on Enter.
 */
namespace TALTATOR
{
	using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class PlayerShaman : Player
    {
        private DataConf.Conf_PassiveSkillData m_passiveSkillData;
        private bool m_passiveSkillEnable;
        private float m_passiveSKillAddDmg;
        private float m_skillChangeSpeed;
        private Transform m_totemSpawnPos;
        private Totem[] m_totems;
        private int m_totemCount;
        private float m_totemLifeTime;
        /// <summary>
        /// Pool of segment effects filled once in LoadResources; its length caps how many segments
        /// a single cast can place.
        /// </summary>
        private Lightning[] m_lightning;
        /// <summary>
        /// Minimum seconds between two emissions. DoLightningEffect fires at most one segment per
        /// call, so when the frame time exceeds 0.01 the effective spacing is one segment per
        /// frame.
        /// </summary>
        private float m_lightningInterval = 0.01f;
        /// <summary>
        /// Count of segments placed for the current cast, which is also the next free slot in
        /// m_lightning.
        /// </summary>
        private int m_activeLightningIndex;
        /// <summary>
        /// One entry per target that was hit, in chain order.
        /// </summary>
        private List<LightningTargetData> m_lightningTargetData;
        private float m_lightningTimer;
        /// <summary>
        /// Next segment to emit; it advances until it reaches m_activeLightningIndex.
        /// </summary>
        private int m_lightningEmitIndex;
        /// <summary>
        /// Index into m_lightningTargetData of the target waiting for its hit.
        /// </summary>
        private int m_targetHitIndex;

        public PlayerShaman()
        {
        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);
            AIState state = base.GetAIState("SkillRelease");
            state.SetCustomFunc(new AIState.CustomFunc(this.OnSkillRelease));
            // Unity's Find returns null when the prefab has no child named totemPoint.
            this.m_totemSpawnPos = base.GetTransform().Find("totemPoint");
        }

        protected override void LoadResources()
        {
            base.LoadResources();
            DataConf.Conf_ActiveSkillData activeSkillData = DataCenter.Conf().GetActiveSkillData(0);
            // Active skill 0 supplies the totem count, truncated toward zero by the int cast, and
            // the totem lifetime.
            this.m_totemCount = (int) activeSkillData.value;
            this.m_totemLifeTime = activeSkillData.duration;
            // Each pooled instance gets a Lightning component with a 0.5 s life, starts inactive
            // and sits under one parent object. That parent is then placed under the battle's
            // shared object root.
            this.m_lightning = new Lightning[30];
            int length = this.m_lightning.Length;
            GameObject target = new GameObject("Lighning");
            for (int i = 0; i < length; i++)
            {
                GameObject lightningObject = UnityEngine.Object.Instantiate(Resources.Load("SFX/H004_skill03_01") as GameObject);
                this.m_lightning[i] = lightningObject.AddComponent<Lightning>();
                this.m_lightning[i].life = 0.5f;
                this.m_lightning[i].gameObject.SetActive(false);
                this.m_lightning[i].transform.parent = target.transform;
            }
            target.transform.parent = BattleBufferManager.s_objectRoot.transform;
            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.H004_skill03_02, 3, -1);
            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.H004_hit, 3, -1);
            this.m_lightningTargetData = new List<LightningTargetData>();
        }

        /// <summary>
        /// Handles only the ElementChain skill. Other skill types pass through every phase without
        /// effect.
        /// </summary>
        private void OnSkillRelease(AIState.AIPhase phase)
        {
            switch (phase)
            {
                case AIState.AIPhase.Enter:
                    if (heroSkillManager.GetCurrentSkill().type == Defined.SkillType.ElementChain)
                    {
                        // Resetting all three cursors to zero stops DoLightningEffect from
                        // emitting until the chain is laid out. Setting skillHit makes the next
                        // Update phase do that layout.
                        this.m_activeLightningIndex = 0;
                        this.m_lightningEmitIndex = 0;
                        this.m_targetHitIndex = 0;
                        skillHit = true;
                    }
                    return;

                case AIState.AIPhase.Update:
                {
                    if (heroSkillManager.GetCurrentSkill().type != Defined.SkillType.ElementChain)
                    {
                        break;
                    }
                    // skillHit is cleared right away, so the layout below runs once for each time
                    // skillHit is set.
                    if (skillHit)
                    {
                        DataConf.Conf_SkillData currentSkillData = heroSkillManager.GetCurrentSkillData();
                        skillHit = false;
                        this.m_activeLightningIndex = 0;
                        // The first hop starts at the hero's fire point and searches around the
                        // hero. Each later hop starts at the previous target's effect point and
                        // searches around that target.
                        OMH2ActiveObject[] targets = new OMH2ActiveObject[3];
                        m_lightningTargetData.Clear();

                        for (int i = 0; i < targets.Length; i++)
                        {
                            OMH2ActiveObject source;
                            Vector3 position;
                            Vector3 startPoint;
                            if (i == 0)
                            {
                                source = this;
                                position = base.GetTransform().position;
                                startPoint = base.m_firePoint.position;
                            }
                            else if (targets[i - 1] != null)
                            {
                                source = targets[i - 1];
                                position = targets[i - 1].GetTransform().position;
                                startPoint = targets[i - 1].effectPoint.position;
                            }
                            else
                            {
                                break;
                            }
                            // If no enemy lies within the skill range of the current source, the
                            // method returns and keeps the hops already placed.
                            targets[i] = GetNeareastEnemy(source, currentSkillData.range);
                            if (targets[i] == null)
                            {
                                return;
                            }
                            float distance = Vector3.Distance(startPoint, targets[i].effectPoint.position);
                            Vector3 direction = targets[i].effectPoint.position - startPoint;
                            int lightningCount = this.m_lightning.Length;
                            // Segments are spaced one unit apart from the start point, all facing
                            // the target. For example, a hop of length 3.2 gets CeilToInt(3.2) = 4
                            // segments, at 0, 1, 2 and 3 units. Placement stops once all 30 pool
                            // slots are in use.
                            for (int j = 0; j < Mathf.CeilToInt(distance); j++)
                            {
                                if (this.m_activeLightningIndex >= lightningCount)
                                {
                                    break;
                                }
                                this.m_lightning[this.m_activeLightningIndex].GetTransform().position = startPoint + (direction.normalized * j);
                                this.m_lightning[this.m_activeLightningIndex].GetTransform().forward = direction;
                                this.m_activeLightningIndex++;
                            }
                            // The marker is the last segment placed so far, so this target is hit
                            // when that segment is emitted.
                            LightningTargetData item = new LightningTargetData
                            {
                                markIndex = this.m_activeLightningIndex - 1,
                                target = targets[i]
                            };
                            this.m_lightningTargetData.Add(item);
                        }
                    }
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Emits the laid-out segments one per call, waiting at least m_lightningInterval between
        /// them. The timer resets to zero, so any extra time is dropped. When the emitted index
        /// equals the current target's marker, that target takes a hit from GetHitInfo and the hit
        /// cursor moves on. For example, hops of 4 and 3 segments give markers 3 and 6, so the
        /// first target is hit on the 4th emission and the second on the 7th.
        /// </summary>
        private void DoLightningEffect(float deltaTime)
        {
            if (this.m_lightningEmitIndex < this.m_activeLightningIndex)
            {
                this.m_lightningTimer += deltaTime;
                if (this.m_lightningTimer >= this.m_lightningInterval)
                {
                    this.m_lightningTimer = 0f;
                    this.m_lightning[this.m_lightningEmitIndex].Emit();
                    if (this.m_lightningEmitIndex == this.m_lightningTargetData[this.m_targetHitIndex].markIndex)
                    {
                        this.m_lightningTargetData[this.m_targetHitIndex].target.OnHit(GetHitInfo());
                        this.m_targetHitIndex++;
                    }
                    this.m_lightningEmitIndex++;
                }
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // The base update runs before the lightning sequence advances.
            this.DoLightningEffect(deltaTime);
        }

        /// <summary>
        /// Pairs a chain target with the index of the segment whose emission hits it.
        /// </summary>
        private struct LightningTargetData
        {
            public OMH2ActiveObject target;
            public int markIndex;
        }
    }
}
