/*
 * Builds one character's skill set from configuration, then tracks active-skill cooldowns and
 * decides whether a skill can be used. The constructor reads the hero's active skill ids and maps
 * each one to a skill subtype. It preloads that skill's hidden effects, colliders or pooled
 * bullets, then fills a HitInfo with damage, knockback, source and buffs from the skill's config.
 * The optional unique skill goes through the same steps from a separate table. After construction,
 * callers set isUniqueSKill to choose the mode, check CheckCondition, call UseSkill, and feed
 * elapsed time to UpdateCondition so the timers count down. cdTimer lines up with the active skill
 * list by index, while the unique skill is gated by energy rather than by a timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Every skill built here receives this manager in its constructor. The skill objects, bullet
    /// pools and timers it creates live as long as the manager does.
    /// </summary>
    public class HeroSkillManager
    {
        /// <summary>
        /// Owner of the skills. Its transform, role index, mp, silence flag and local-player flag
        /// are read throughout. It is set once, in the constructor that takes a Character.
        /// </summary>
        Character m_character;

        /// <summary>
        /// Holds the active skills in the order of the hero's activeSkills config, minus any id
        /// whose case builds no skill. Positions in this list are the skillIndex values that every
        /// other method takes.
        /// </summary>
        List<HeroSkill> m_activeSkillList;

        /// <summary>
        /// Stays null when the hero config holds -1 for uniqueSkill, or when the matching case
        /// builds nothing.
        /// </summary>
        HeroSkill m_uniqueSkill;

        /// <summary>
        /// Holds one countdown per entry of m_activeSkillList, at the same index. A value at or
        /// below zero means that skill is ready.
        /// </summary>
        float[] cdTimer;

        /// <summary>
        /// Only a successful active-skill UseSkill sets this. It starts at 0, so GetCurrentSkill
        /// returns the first active skill before any skill has been used.
        /// </summary>
        public int currentSkillIndex;

        /// <summary>
        /// Mode switch read by GetCurrentSkill, GetCurrentSkillData, CheckCondition and UseSkill.
        /// Callers set it before those calls, and while it is true the skillIndex arguments are
        /// ignored.
        /// </summary>
        public bool isUniqueSKill;

        /// <summary>
        /// This constructor is private and leaves every field at its default null or zero, so only
        /// the constructor taking a Character produces a usable manager.
        /// </summary>
        HeroSkillManager()
        {

        }

        /// <summary>
        /// Works in two passes: active skills first, then the unique skill. Both need the
        /// DataCenter configuration to be loaded, and some cases need named children under the
        /// character's transform. Effect and bullet objects are instantiated here and mostly
        /// deactivated, so later casting reuses existing objects.
        /// </summary>
        public HeroSkillManager(Character character)
        {
            m_character = character;
            m_activeSkillList = new List<HeroSkill>();

            // Each int is cast to Defined.SkillType, and the same number is the key for
            // GetActiveSkillData. The config ids and the enum values must therefore agree.
            int[] skillList = DataCenter.Conf().GetConfHeroData(m_character.roleIndex).activeSkills;
            for (int i = 0; i < skillList.Length; ++i)
            {
                Defined.SkillType tID = (Defined.SkillType)skillList[i];
                // Fetched before the switch because the shared step after it reads value,
                // repelDistance, hitEffectType and buffList from this record.
                var tSkillConf = DataCenter.Conf().GetActiveSkillData((int)tID);
                // Stays null for any case that breaks without building a skill. The null check
                // after the switch then drops that id entirely.
                HeroSkill tHS = null;
                switch (tID)
                {
                    case Defined.SkillType.Dash:
                        {
                            // The collider receives the very HitInfo object the skill holds, not a
                            // copy. Damage and buffs written after the switch therefore reach the
                            // collider as well. The collider starts inactive.
                            HeroSkillDash tSkill = new HeroSkillDash(this, tID);
                            tSkill.hitInfo = new HitInfo();
                            // Transform.Find returns null when the character has no child named
                            // DashCollider, and the chained GetComponent call then throws. The
                            // character's hierarchy must carry that child for both dash types.
                            HeroSkillAttackCollider tCollider = m_character.GetTransform().Find("DashCollider").GetComponent<HeroSkillAttackCollider>();
                            tSkill.SetCollider(tCollider);
                            tCollider.hitInfo = tSkill.hitInfo;
                            tCollider.GetGameObject().SetActive(false);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Dash2:
                        {
                            // Uses the same collider wiring as Dash. It also instantiates an
                            // effect that is parented under the shared effect root and hidden.
                            HeroSkillDash tSkill = new HeroSkillDash(this, tID);
                            tSkill.hitInfo = new HitInfo();


                            //播放的效果
                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/sm_skill_01_01"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);
                            HeroSkillAttackCollider tCollider = m_character.GetTransform().Find("DashCollider").GetComponent<HeroSkillAttackCollider>();
                            tSkill.SetCollider(tCollider);
                            tCollider.hitInfo = tSkill.hitInfo;
                            tCollider.GetGameObject().SetActive(false);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Cleave:
                        {
                            // Needs no extra objects. Its HitInfo is created by the shared step
                            // after the switch.
                            HeroSkillCleave tSkill = new HeroSkillCleave(this, tID);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.FireBall:
                        {
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            // Created before the bullet so the bullet can hold the same reference.
                            // The shared step later fills this object in place, because its null
                            // check leaves an existing HitInfo untouched.
                            tSkill.hitInfo = new HitInfo();
                            // Pool capacity 1 matches the single bullet added to it below.
                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/H002_Skill001_02"), "H002_Skill001_02");
                            GameObject obj = tBlt.GetGameObject();
                            // Movement and trigger components are added at runtime, so the loaded
                            // prefab does not need them.
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 9;
                            // Speed 9 with a Tracking trajectory. Other throw cases differ mainly
                            // in prefab and speed.
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;
                            obj.SetActive(false);
                            // Deactivated, then parented under the shared object root.
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                            tBlt.bNeedGetHitinfo = false;
                            // The bullet is handed the skill's HitInfo directly, so the values
                            // filled in later travel with the bullet.
                            tBlt.hitInfo = tSkill.hitInfo;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Flame:
                        {
                            // A directional-damage skill that holds only a hidden effect. Its
                            // HitInfo comes from the shared step.
                            HeroSkillDirectionDamage tSkill = new HeroSkillDirectionDamage(this, tID);
                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/H002_Skill002_dif"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);
                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.HealSimple:
                        {
                            // Both single-heal types use HeroSkillSingleHeal and differ only in
                            // the effect prefab loaded.
                            HeroSkillSingleHeal tSkill = new HeroSkillSingleHeal(this, tID);

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/H003_skill001_03"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.HealLight:
                        {
                            HeroSkillSingleHeal tSkill = new HeroSkillSingleHeal(this, tID);

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/H003_skill002"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.SummonTotem:
                        break;
                    case Defined.SkillType.ThrowAxe:
                        {
                            // Same shape as FireBall, with a different prefab. Setting hitInfo and
                            // bNeedGetHitinfo in the opposite order makes no difference here.
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/ElementAxe"), "elementAxe");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 9;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.BianFuBiao:
                        {
                            // Same shape as FireBall, with a different prefab.
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/bm_skill_01"), "bm_skill_01");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 9;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.GouZhuaQiang:
                        {
                            // The hook and the chain are separate objects, each instantiated under
                            // the object root, hidden and handed to the skill. No HitInfo is made
                            // here, so the shared step creates one.
                            HeroSkillHook tSkill = new HeroSkillHook(this, tID);
                            // The as-cast yields null when the asset is missing or is not a
                            // GameObject, and Instantiate then throws.
                            GameObject hook = GameObject.Instantiate(Resources.Load("Skill/bm_skill_02_01") as GameObject);
                            hook.transform.parent = BattleBufferManager.s_objectRoot.transform;
                            hook.SetActive(false);

                            tSkill.SetHook(hook);

                            GameObject chain = GameObject.Instantiate(Resources.Load("Skill/bm_skill_02_02") as GameObject);
                            chain.transform.parent = BattleBufferManager.s_objectRoot.transform;
                            chain.SetActive(false);
                            tSkill.SetChain(chain);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Qiangji:
                        {
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            // Three bullets share one pool of capacity 3 and one HitInfo, so each
                            // of them carries the same damage and buffs.
                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(3);
                            for (int j = 0; j < 3; ++j)
                            {
                                Bullet tBlt = new Bullet();
                                tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/bw_bullet"), "bw_bullet");
                                GameObject obj = tBlt.GetGameObject();
                                obj.AddComponent<LinearMove>();
                                obj.AddComponent<TrackingMove>();
                                obj.AddComponent<BulletTriggerScript>();
                                tBlt.attribute = new Bullet.BulletAttribute();
                                // Speed 10 for each of the three bullets.
                                tBlt.attribute.speed = 10;
                                tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;
                                tBlt.hitInfo = tSkill.hitInfo;
                                tBlt.bNeedGetHitinfo = false;
                                obj.SetActive(false);
                                tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                                tBuffer.AddObj(tBlt);
                            }
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Shentou:
                        {
                            // Needs no prefab objects. Only the shared HitInfo is attached to it.
                            HeroSkillBlinkToCharacter tSkill = new HeroSkillBlinkToCharacter(this, tID);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.ZhongLiJian:
                        {
                            // Same single-bullet shape as FireBall, but at speed 15.
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/he_skill_01"), "he_skill_01");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();

                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 15;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.KuoSanShe:
                        {
                            // Combines a hidden effect with a pool of three bullets. The bullets
                            // move with LinearMove only, on a LINE trajectory, and the pool is
                            // handed over through SetArrowsBuffer rather than SetBulletBuffer.
                            HeroSkillSectorArrows tSkill = new HeroSkillSectorArrows(this, tID);

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/he_skill_hit"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(3);
                            for (int j = 0; j < 3; j++)
                            {
                                Bullet tBlt = new Bullet();
                                tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/he_skill_02"), "he_skill_02");
                                GameObject objb = tBlt.GetGameObject();
                                objb.AddComponent<LinearMove>();
                                objb.AddComponent<BulletTriggerScript>();
                                tBlt.attribute = new Bullet.BulletAttribute();
                                tBlt.attribute.speed = 10;
                                tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.LINE;
                                objb.SetActive(false);
                                tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;

                                // Each arrow goes into the pool without a HitInfo assigned here.
                                tBuffer.AddObj(tBlt);
                            }
                            tSkill.SetArrowsBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.StrongBreathe:
                        {
                            // Same shape as Flame, with a different effect prefab.
                            HeroSkillDirectionDamage tSkill = new HeroSkillDirectionDamage(this, tID);
                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/sm_skill02_01"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);
                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.FeiDun:
                        {
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/ca_skill_01"), "ca_skill_01");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 9;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.HuDun:
                        {
                            // The buff skill registers effect types by enum instead of holding
                            // instances. Each AddEffect call is paired with
                            // CreateEffectBufferByType for the same type, so BattleBufferManager
                            // holds a buffer for every type registered.
                            HeroSkillSingleBuff tSkill = new HeroSkillSingleBuff(this, tID);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.ca_skill_02, 1.0f);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.ca_skill_02_02, 5.0f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.ca_skill_02, -1, -1);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.ca_skill_02_02, -1, -1);
                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.ChongJiBo:
                        {
                            // Same shape as Flame, with a different effect prefab.
                            HeroSkillDirectionDamage tSkill = new HeroSkillDirectionDamage(this, tID);
                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/th_skill_01"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);

                            tHS = tSkill;
                            break;
                        }

                    case Defined.SkillType.LuoLei:
                        {
                            // An area-damage skill with a hidden effect. Its HitInfo is created
                            // here even though no collider or bullet shares it, and the shared
                            // step fills it in place.
                            HeroSkillAreaDamage tSkill = new HeroSkillAreaDamage(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/th_skill_02"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);

                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Sangxin:
                        {
                            // Registers one effect type and creates its buffer, following the same
                            // pairing as HuDun.
                            HeroSkillSingleBuff tSkill = new HeroSkillSingleBuff(this, tID);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.lo_skill_01, 1.0f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.lo_skill_01, -1, -1);
                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.Fuhua:
                        {
                            // Registers a single effect type and creates its buffer, following the
                            // same pairing as the buff skills.
                            HeroSkillSectorDeductMP tSkill = new HeroSkillSectorDeductMP(this, tID);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.lo_skill_02, 2.0f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.lo_skill_02, -1, -1);
                            tHS = tSkill;
                            break;
                        }

                    case Defined.SkillType.Feidan:
                        {
                            // Same single-bullet shape as FireBall, but at speed 18.
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/im_skill_01"), "im_skill_01");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 18;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.NengLiangMaiChong:
                        {
                            HeroSkillThrow tSkill = new HeroSkillThrow(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            // The loop runs exactly once, for a single bullet.
                            for (int j = 0; j < 1; ++j)
                            {
                                Bullet tBlt = new Bullet();
                                tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/im_skill_02"), "im_skill_02");
                                GameObject obj = tBlt.GetGameObject();
                                obj.AddComponent<LinearMove>();
                                obj.AddComponent<BulletTriggerScript>();
                                tBlt.attribute = new Bullet.BulletAttribute();
                                tBlt.attribute.speed = 10;
                                // Uses a LINE trajectory with LinearMove only, and isPenetrate is
                                // set on its attribute.
                                tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.LINE;
                                tBlt.attribute.isPenetrate = true;

                                tBlt.hitInfo = tSkill.hitInfo;

                                obj.SetActive(false);
                                tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;
                                tBuffer.AddObj(tBlt);
                            }
                            tSkill.SetBulletBuffer(tBuffer);


                            tHS = tSkill;
                            break;
                        }
                    case Defined.SkillType.ZhuQiang:
                        {
                            break;
                        }
                    case Defined.SkillType.DiLie:
                        {
                            // Area damage like LuoLei, but its effect prefab loads from the SFX
                            // folder rather than Skill.
                            HeroSkillAreaDamage tSkill = new HeroSkillAreaDamage(this, tID);
                            tSkill.hitInfo = new HitInfo();


                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("SFX/ma_skill_02"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;
                            obj.SetActive(false);

                            tHS = tSkill;
                            break;
                        }
                    default:
                        // Any id without its own case becomes a plain HeroSkill, so it still gets
                        // a list entry and a filled HitInfo.
                        tHS = new HeroSkill(this, tID);
                        break;
                }

                // Shared step for every built skill. For example, activeSkills [A, B, C] where B's
                // case breaks without a skill gives a two-entry list, so config position 2 becomes
                // skillIndex 1.
                if (tHS != null)
                {
                    // Creates a HitInfo only when the case did not. Keeping an existing one
                    // preserves the reference already shared with colliders and bullets.
                    if (tHS.hitInfo == null)
                    {
                        tHS.hitInfo = new HitInfo();
                    }
                    tHS.hitInfo.damage = tSkillConf.value;
                    tHS.hitInfo.repelDistance = tSkillConf.repelDistance;
                    tHS.hitInfo.source = m_character;
                    // isServer copies the owner's isLocalPlayer flag.
                    tHS.hitInfo.isServer = m_character.isLocalPlayer;
                    tHS.hitInfo.hitEffectType = (int)tSkillConf.hitEffectType;
                    // Makes sure an effect buffer exists for the skill's configured hit effect
                    // type.
                    BattleBufferManager.Instance.CreateEffectBufferByType(tSkillConf.hitEffectType, -1, -1);
                    // A fresh buff list is built from config, so buffs are never shared between
                    // skills.
                    tHS.hitInfo.buffs = new List<Buff>();
                    for (int buffCnt = 0, buffMaxCnt = tSkillConf.buffList.Count; buffCnt < buffMaxCnt; ++buffCnt)
                    {
                        // Each config entry becomes one Buff. isDebuff is stored as an int, and
                        // only the value 1 reads as true: 0 or 2 both give false. The last
                        // argument is fixed at 0.0f.
                        Buff tBuff = new Buff(tSkillConf.buffList[buffCnt].type, tSkillConf.buffList[buffCnt].value, tSkillConf.buffList[buffCnt].interval, tSkillConf.buffList[buffCnt].duration,
                            (Buff.CalcType)tSkillConf.buffList[buffCnt].calcType, tSkillConf.buffList[buffCnt].isDebuff == 1, 0.0f);
                        tHS.hitInfo.buffs.Add(tBuff);
                    }
                    // Added only after its HitInfo is complete, so the list keeps config order.
                    m_activeSkillList.Add(tHS);
                }
            }

            // Sized after the loop from the final count, so it already accounts for dropped ids.
            // Every entry starts at 0, which means all active skills are ready at once.
            cdTimer = new float[m_activeSkillList.Count];

            // A value of -1 means the hero has no unique skill. m_uniqueSkill then stays null, and
            // cdTimer never has a slot for the unique skill.
            int unique = DataCenter.Conf().GetConfHeroData(m_character.roleIndex).uniqueSkill;
            if (unique != -1)
            {
                Defined.SkillType tID = (Defined.SkillType)DataCenter.Conf().GetConfHeroData(m_character.roleIndex).uniqueSkill;
                // Reads from the unique skill table, not the active one, so both sources of damage
                // and buffs are kept separate.
                var tSkillConf = DataCenter.Conf().GetUniqueSkillData((int)tID);

                switch (tID)
                {
                    case Defined.SkillType.Roar:
                        {
                            // Needs no extra objects. The shared unique step gives it its HitInfo.
                            HeroSkillAreaDamage tSkill = new HeroSkillAreaDamage(this, tID);
                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.FireTornado:
                        {
                            HeroSkillAreaDamage tSkill = new HeroSkillAreaDamage(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/H002_Skill003"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;

                            // The collider sits on the effect prefab itself, so effect and
                            // collider are one object. It is told its source player and given the
                            // skill's HitInfo before being hidden.
                            HeroSkillAttackCollider tCollider = obj.GetComponent<HeroSkillAttackCollider>();
                            tSkill.SetCollider(tCollider);

                            tCollider.SetSourcePlayer(m_character);
                            tCollider.hitInfo = tSkill.hitInfo;
                            obj.SetActive(false);
                            // needChannelSpell is turned off for this skill only.
                            tSkill.needChannelSpell = false;

                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.ElementChain:
                        {
                            // Built as a plain HeroSkill with no extra objects.
                            HeroSkill tSkill = new HeroSkill(this, tID);

                            m_uniqueSkill = tSkill;
                            break;
                        }
                    case Defined.SkillType.HealAll:
                        {
                            // The area heal holds an effect under the effect root, in the same way
                            // as the single heals.
                            HeroSkillAreaHeal tSkill = new HeroSkillAreaHeal(this, tID);

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/H003_skill003"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            obj.transform.parent = BattleBufferManager.s_effectObjectRoot.transform;

                            m_uniqueSkill = tSkill;
                            break;
                        }
                    case Defined.SkillType.TiShu:
                        {
                            // Needs no extra objects.
                            HeroSkillSkipToEnemy tSkill = new HeroSkillSkipToEnemy(this, tID);

                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.DingShiJian:
                        {
                            HeroSkillTimeArrow tSkill = new HeroSkillTimeArrow(this, tID);

                            tSkill.hitInfo = new HitInfo();

                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(1);
                            Bullet tBlt = new Bullet();
                            tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/he_skill_03_01"), "he_skill_03_01");
                            GameObject obj = tBlt.GetGameObject();
                            obj.AddComponent<LinearMove>();
                            obj.AddComponent<TrackingMove>();
                            obj.AddComponent<BulletTriggerScript>();
                            // Retrieves the BulletTriggerScript just added above. Subscribing the
                            // skill's OnBulletTriggerEnter lets the skill receive this bullet's
                            // trigger events, in addition to sharing its HitInfo.
                            BulletTriggerScript mono = (BulletTriggerScript)obj.GetComponent(typeof(BulletTriggerScript));
                            mono.OnTriggerEnterDelegate += tSkill.OnBulletTriggerEnter;
                            tBlt.attribute = new Bullet.BulletAttribute();
                            tBlt.attribute.speed = 9;
                            tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Tracking;
                            obj.SetActive(false);
                            tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;

                            tBlt.hitInfo = tSkill.hitInfo;
                            tBlt.bNeedGetHitinfo = false;
                            tBuffer.AddObj(tBlt);
                            tSkill.SetBulletBuffer(tBuffer);

                            // Two more effect types get buffers for this skill beyond its hit
                            // effect.
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.he_skill_03_02, -1, -1);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.he_skill_03_03, -1, -1);

                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.LaserEye:
                        {
                            HeroSkillDirectionDamageContinue tSkill = new HeroSkillDirectionDamageContinue(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Skill/sm_skill_03"));
                            EffectBase effectBase = obj.GetComponent<EffectBase>();
                            tSkill.SetEffect(effectBase);
                            // Parented to the character's transform instead of the effect root, so
                            // the effect and its collider move with the character.
                            obj.transform.parent = m_character.GetTransform();
                            HeroSkillAttackCollider tCollider = obj.GetComponent<HeroSkillAttackCollider>();
                            tSkill.SetCollider(tCollider);

                            tCollider.SetSourcePlayer(m_character);
                            tCollider.hitInfo = tSkill.hitInfo;
                            obj.SetActive(false);

                            // Find returns null when no skillPoint child exists, and that null is
                            // passed through to SetEffectPoint unchanged.
                            Transform effectPoint = m_character.GetTransform().Find("skillPoint");
                            tSkill.SetEffectPoint(effectPoint);

                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.BiHu:
                        {
                            // An area buff that registers one effect type and creates its buffer.
                            HeroSkillAreaBuff tSkill = new HeroSkillAreaBuff(this, tID);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.ca_skill_03_buff, 7.0f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.ca_skill_03_buff, -1, -1);
                            m_uniqueSkill = tSkill;
                            break;
                        }
                    case Defined.SkillType.ShanDianFengBao:
                        {
                            // Registers four effect types in three roles: one ready effect, two
                            // hit effects and one end effect. Each is paired with its buffer.
                            HeroSkillAreaDamageMultiEffects tSkill = new HeroSkillAreaDamageMultiEffects(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            tSkill.AddReadyEnterEffect(Defined.EFFECT_TYPE.th_skill_03_01, 1.5f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.th_skill_03_01, -1, -1);
                            // The expression 333f / 1000f evaluates to 0.333f.
                            tSkill.AddskillHitEffect(Defined.EFFECT_TYPE.th_skill_03_sd, 333f / 1000f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.th_skill_03_sd, -1, -1);
                            tSkill.AddskillHitEffect(Defined.EFFECT_TYPE.th_skill_03_02, 333f / 1000f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.th_skill_03_02, -1, -1);
                            tSkill.AddEndEnterEffect(Defined.EFFECT_TYPE.th_skill_03_03, 1.0f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.th_skill_03_03, -1, -1);

                            m_uniqueSkill = tSkill;
                            break;
                        }
                    case Defined.SkillType.SummonPlane:
                        {

                            break;
                        }
                    case Defined.SkillType.HuanXiang:
                        {
                            // Needs no extra objects.
                            HeroSkillAreaExchangeHPMP tSkill = new HeroSkillAreaExchangeHPMP(this, tID);

                            m_uniqueSkill = tSkill;
                            break;
                        }
                    case Defined.SkillType.DaoDanHongZha:
                        {
                            HeroSkillAreaMissiles tSkill = new HeroSkillAreaMissiles(this, tID);
                            tSkill.hitInfo = new HitInfo();

                            // The pool and the loop both use 32, so the pool is filled to
                            // capacity.
                            OMH2ObjectBuffer tBuffer = new OMH2ObjectBuffer(32);
                            for (int i = 0; i < 32; ++i)
                            {
                                Bullet tBlt = new Bullet();
                                tBlt.Initialize(Resources.Load<GameObject>("Models/Objects/im_skill_03_01"), "im_skill_03_01");
                                GameObject obj = tBlt.GetGameObject();
                                obj.AddComponent<LinearMove>();
                                obj.AddComponent<TrackingMove>();
                                ArrowPathBezier3D mover = obj.AddComponent<ArrowPathBezier3D>();
                                // obj is declared inside the loop body, so each anonymous delegate
                                // captures its own bullet. When onTerminal fires, the effect plays
                                // at that bullet's position at that moment.
                                mover.onTerminal += delegate { BattleBufferManager.Instance.PlayEffectFromBuffer(Defined.EFFECT_TYPE.im_skill_03_02, obj.transform.position, -1f, null, true); };
                                // Called on each of the 32 iterations for the same effect type.
                                BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.im_skill_03_02, -1, -1);
                                obj.AddComponent<BulletTriggerScript>();
                                tBlt.attribute = new Bullet.BulletAttribute();
                                tBlt.attribute.speed = 6;
                                // A Bezier trajectory at speed 6, unlike the Tracking bullets
                                // elsewhere.
                                tBlt.attribute.trajectoryType = Bullet.TRAJECTORY_TYPE.Bezier;
                                tBlt.hitInfo = tSkill.hitInfo;
                                tBlt.bNeedGetHitinfo = false;
                                obj.SetActive(false);
                                tBlt.GetTransform().parent = BattleBufferManager.s_objectRoot.transform;

                                tBuffer.AddObj(tBlt);
                            }
                            tSkill.SetBulletBuffer(tBuffer);

                            m_uniqueSkill = tSkill;

                            break;
                        }
                    case Defined.SkillType.ZhongLiBo:
                        {
                            // Registers two effect types, each with 3f, and creates a buffer for
                            // each.
                            HeroSkillAreaBuff tSkill = new HeroSkillAreaBuff(this, tID);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.ma_skill_03, 3f);
                            tSkill.AddEffect(Defined.EFFECT_TYPE.ma_skill_03_buff, 3f);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.ma_skill_03, -1, -1);
                            BattleBufferManager.Instance.CreateEffectBufferByType(Defined.EFFECT_TYPE.ma_skill_03_buff, -1, -1);
                            m_uniqueSkill = tSkill;
                            break;
                        }
                    default:
                        // An unknown unique id becomes a plain HeroSkill and still receives a
                        // filled HitInfo.
                        m_uniqueSkill = new HeroSkill(this, tID);
                        break;
                }

                // Mirrors the active-skill shared step, reading from the unique config record.
                if (m_uniqueSkill != null)
                {
                    if (m_uniqueSkill.hitInfo == null)
                    {
                        m_uniqueSkill.hitInfo = new HitInfo();
                    }
                    m_uniqueSkill.hitInfo.damage = tSkillConf.value;
                    m_uniqueSkill.hitInfo.repelDistance = tSkillConf.repelDistance;
                    m_uniqueSkill.hitInfo.source = m_character;
                    m_uniqueSkill.hitInfo.isServer = m_character.isLocalPlayer;
                    m_uniqueSkill.hitInfo.hitEffectType = (int)tSkillConf.hitEffectType;
                    // This pass calls CreateEffectBufferByIndex with the int hitEffectType, while
                    // the active pass calls CreateEffectBufferByType with the enum.
                    BattleBufferManager.Instance.CreateEffectBufferByIndex(m_uniqueSkill.hitInfo.hitEffectType, -1, -1);
                    m_uniqueSkill.hitInfo.buffs = new List<Buff>();
                    for (int buffCnt = 0, buffMaxCnt = tSkillConf.buffList.Count; buffCnt < buffMaxCnt; ++buffCnt)
                    {
                        Buff tBuff = new Buff(tSkillConf.buffList[buffCnt].type, tSkillConf.buffList[buffCnt].value, tSkillConf.buffList[buffCnt].interval, tSkillConf.buffList[buffCnt].duration,
                            (Buff.CalcType)tSkillConf.buffList[buffCnt].calcType, tSkillConf.buffList[buffCnt].isDebuff == 1, 0.0f);
                        m_uniqueSkill.hitInfo.buffs.Add(tBuff);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the owner. Skills constructed with this manager can reach their character
        /// through this call.
        /// </summary>
        public Character GetCharacter()
        {
            return m_character;
        }

        /// <summary>
        /// ToArray copies the list into a new array, but the HeroSkill objects in it are the same
        /// instances the manager holds.
        /// </summary>
        public HeroSkill[] GetHeroSkills()
        {
            return m_activeSkillList.ToArray();
        }

        /// <summary>
        /// Nothing checks bounds. An empty active list throws ArgumentOutOfRangeException in active
        /// mode, and unique mode returns null when no unique skill was built.
        /// </summary>
        public HeroSkill GetCurrentSkill()
        {
            if (isUniqueSKill)
            {
                return m_uniqueSkill;
            }
            return m_activeSkillList[currentSkillIndex];
        }

        /// <summary>
        /// GetSkillData picks its table by the mode flag and its record by the current skill's
        /// type. It therefore fails if GetCurrentSkill returns null.
        /// </summary>
        public DataConf.Conf_SkillData GetCurrentSkillData()
        {
            return DataCenter.Conf().GetSkillData(isUniqueSKill, GetCurrentSkill().type);
        }

        /// <summary>
        /// Silence blocks both modes before anything else is checked.
        /// </summary>
        public bool CheckCondition(int skillIndex)
        {
            if (m_character.isSilence)
                return false;
            if (isUniqueSKill)
            {
                // Reads the energy of GameLogic.Instance.player, not m_character. For example,
                // 99.5 returns false and 100 returns true.
                return GameLogic.Instance.player.energy >= 100;
            }
            else
            {
                // skillIndex must be below the active skill count. A timer of -0.02 counts as
                // ready.
                return cdTimer[skillIndex] <= 0;
            }
        }

        /// <summary>
        /// Does not call CheckCondition itself, so callers check first. Neither branch subtracts
        /// mp.
        /// </summary>
        public void UseSkill(int skillIndex)
        {
            if (isUniqueSKill)
            {
                // Casting m_character to Player throws InvalidCastException for any other
                // Character type. This branch leaves currentSkillIndex and cdTimer untouched.
                m_character.SkillCharge();
                ((Player)m_character).energy = 0.0f;
            }
            else
            {
                // The mp cost is read for the skill at skillIndex, before currentSkillIndex
                // is set to skillIndex.
                DataConf.Conf_ActiveSkillData skillData = DataCenter.Conf().GetActiveSkillData((int)m_activeSkillList[skillIndex].type);
                // When mp is short nothing changes, currentSkillIndex included. For example, an
                // mpCost of 30 against mp 25 returns with no effect.
                if (skillData.mpCost <= m_character.mp)
                {
                    currentSkillIndex = skillIndex;
                    // The cooldown is picked by the skill's level, which must be a valid index
                    // into cd. For example, cd {8, 6, 4} at level 1 sets the timer to 6.
                    cdTimer[skillIndex] = skillData.cd[m_activeSkillList[skillIndex].level];
                    m_character.SkillCharge();
                    if (m_character.isLocalPlayer)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Only positive timers are decreased, so a timer overshoots below zero by less than one
        /// deltaTime and then stops. For example, 0.05 with a deltaTime of 0.1 becomes -0.05, which
        /// CheckCondition reads as ready.
        /// </summary>
        public void UpdateCondition(float deltaTime)
        {
            for (int i = 0, max = cdTimer.Length; i < max; ++i)
            {
                if (cdTimer[i] > 0)
                {
                    cdTimer[i] -= deltaTime;
                }
            }
        }

        /// <summary>
        /// Returns the raw value, which can be slightly negative after UpdateCondition. The unique
        /// skill has no entry here.
        /// </summary>
        public float GetSkillTimer(int skillIndex)
        {
            return cdTimer[skillIndex];
        }

        /// <summary>
        /// Makes every active skill ready at once. Energy for the unique skill is not touched.
        /// </summary>
        public void ResetActiveSkillCD()
        {
            for (int i = 0, max = cdTimer.Length; i < max; ++i)
            {
                cdTimer[i] = 0.0f;
            }
        }
    }//class
}//namespace
