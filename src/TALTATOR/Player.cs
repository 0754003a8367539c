/*
 * Turns a Character into a player hero and ties config data, per-frame upkeep and combat hooks
 * together. Initialize(prefab) reads charge settings, creates the timer manager and fightingList,
 * and builds flag-mode or Survival-mode objects; SetGameData copies role stats, then adds avatar
 * bonuses. Update ticks timers and buffs, halts while isGod, refills energy, watches the Survival
 * safe zone and recomputes grass visibility. OnHit adds the attacker to the victim's fightingList
 * with a three-second "view" timer, which the attacker's own Update checks on the local player to
 * stay visible in grass. SetStartGod drives isGod through isBattleStart.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TALTATOR
{
    /// <summary>
    /// Player
    /// </summary>	
    public partial class Player : Character
    {
        /// <summary>
        /// 角色类型
        /// </summary>
        public enum PlayerType
        {
            Paladin = 0,    //圣骑士		近战
            Archer,         //猎人           
            Mage,           //法师
            Priest,         //牧师

            Mechanician,//机械师  
            Rogue,//游侠   
            Shaman,//萨满   刺客
            Monk,//混武僧

            Batman,
        }
        /// <summary>
        /// Set in SetGameData by casting the role config index straight to this enum, so config
        /// index 3 becomes Priest, the one type that SetGameData marks as flying.
        /// </summary>
        public PlayerType playType;

        #region Fields

        private int m_siteNum;

        private float m_addMpTimer = 0f;
        private float m_addHpTimer = 0f;

        public GameObject targetArrowAllian;
        public GameObject targetArrowEnemy;
        public GameObject targetArrow;

        /// <summary>
        /// Kept between its current value and 100: both the per-second tick in Update and the
        /// damage tick in HitResult add energyRes and then clamp with Mathf.Min(energy, 100).
        /// </summary>
        public float energy;//怒气
        /// <summary>
        /// Energy added per tick, computed in Initialize as 100 / chargeTime; a chargeTime of 20
        /// gives 5 per tick, so passive one-second ticks fill an empty bar in 20 seconds.
        /// </summary>
        private float energyRes;//怒气恢复
        /// <summary>
        /// Running total of damage dealt since the last damage-earned energy tick; HitResult resets
        /// it to 0 once it reaches m_chargeOnePointNeedDamage.
        /// </summary>
        private float chargeEnergy;//积累怒气的伤害

        /// <summary>
        /// One-second accumulator that paces the passive energy gain in Update.
        /// </summary>
        private float m_timer;//秒计时

        /// <summary>
        /// Named countdowns, including the "view"+attackerId entries OnHit adds; created in
        /// Initialize(prefab) and advanced at the start of each running Update.
        /// </summary>
        protected TimerManager m_timerManager;

        /// <summary>
        /// Players who have landed a hit on this player. An entry is removed only by the listed
        /// player's own Update, while that player is in grass and this is the local player, once
        /// the matching "view" timer has finished.
        /// </summary>
        public List<Player> fightingList;

        private float m_chargeTime;
        /// <summary>
        /// Damage that must be dealt, per HitResult's running total, to earn one extra energy tick.
        /// </summary>
        private float m_chargeOnePointNeedDamage;

        public Transform flagPoint;
        public GameObject faceIndicate;
        public GameObject cheatModel;
        public float skillCD;

        public int triggerSlowdownCount;
        public int triggerGrassCount;

        public float trrigerSlowdownSpeed;
        public int triggerHurtCount;
        public int triggerWaterCount;

        /// <summary>
        /// Read by SetGameData to pick the avatar bonus, so it has to be assigned before
        /// SetGameData is called for the bonus to apply.
        /// </summary>
        public Defined.AvatarType avatarType;
        
        #endregion

        /// <summary>
        /// Assigned only in the Survival branch of Initialize(prefab); SelectEmoji dereferences it.
        /// </summary>
        private Spine.Unity.SkeletonAnimation m_animEmoji;
        /// <summary>
        /// 是否可以取消射击（轻敌防御技能使用）
        /// </summary>
        public bool shootCancel = false;

        /// <summary>
        /// Starts false, and isGod returns its negation, so a new player is in the protected state
        /// until SetStartGod(false) is called.
        /// </summary>
        public bool isBattleStart = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Player()
        {
            // Setting objectType here lets OnHit on other players recognise this object as a
            // player source and cast it to Player.
            clique = Clique.Player;
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="name"></param>
        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);

            Layer = (int)Defined.LAYER.PLAYER;
            // Starting values; SetGameData overwrites hp, hpMax, hitInfo.damage and
            // hitInfo.frequency from the role config when it is called.
            hp = hpMax = 10000;
            hitInfo.damage = 10f;
            hitInfo.frequency = 1f;
            isRun = true;
            // isRun must be true or Update returns immediately.
            InitSquad();
        }

        public override void Initialize(GameObject prefab)
        {
            base.Initialize(prefab);

            // Registered after the base setup so the "Casting" state sits alongside the states the
            // base Initialize adds.
            AIStateCasting castingState = new AIStateCasting(this, "Casting");
            AddAIState(castingState.name, castingState);

            // Outside Survival the charge settings come from the hero's unique-skill config looked
            // up by roleIndex; in Survival this block is skipped and the three charge fields keep
            // their defaults.
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                DataConf.Conf_RoleData data = DataCenter.Conf().GetConfHeroData(roleIndex);
                DataConf.Conf_UniqueSkillData skillData = DataCenter.Conf().GetUniqueSkillData(data.uniqueSkill);
                //技能参数
                m_chargeTime = skillData.chargeTime;
                m_chargeOnePointNeedDamage = skillData.chargeOnePointNeedDamage;
                energyRes = 100f / skillData.chargeTime;
            }

            // Created here rather than in the constructor, so Initialize(prefab) must run before
            // Update, OnHit or TimerMnager are used, or those calls dereference null.
            m_timerManager = new TimerManager();
            fightingList = new List<Player>();

            // In flag mode, a new child transform at local offset (-0.5, 0.5, 0) moves with the
            // player and is stored in flagPoint.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Flag)
            {
                GameObject flagGo = new GameObject();
                flagGo.name = "flagPoint";
                flagGo.transform.SetParent(GetTransform());
                flagGo.transform.localScale = Vector3.one;
                flagGo.transform.localPosition = new Vector3(-0.5f, 0.5f, 0);
                flagPoint = flagGo.transform;
            }
            else if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                // Survival needs the prefab to have a "cheat" child under the wrap transform and
                // an "Emoji" child under the main transform: Transform.Find returns null when one
                // is missing and the following .gameObject throws NullReferenceException.
                cheatModel = m_wrapTransform.Find("cheat").gameObject;
                cheatModel.SetActive(false);
                GameObject emojiGo = GetTransform().Find("Emoji").gameObject;
                m_animEmoji = emojiGo.GetComponent<Spine.Unity.SkeletonAnimation>();
                emojiGo.SetActive(false);

                // Clones the shared dialog template, parents the clone next to the template in the
                // same UI hierarchy, names it after this player plus "Dialog", and starts it
                // disabled.
                GameObject dialogObj = GameObject.Instantiate(BattleBufferManager.Instance.uiGamedialogModel);
                dialogManager = dialogObj.GetComponent<UIGameDialogManager>();
                dialogManager.Transform.SetParent(BattleBufferManager.Instance.uiGamedialogModel.transform.parent);
                dialogManager.GameObject.name = name + "Dialog";
                dialogManager.Player = this;
                dialogManager.SetDialogDisable();
                dialogPoint = m_transform.Find("DialogPoint");

            }
        }


        /// <summary>
        /// Starts true, so the first frame a Survival player is outside the safe radius fires the
        /// enter-radiation effects and request exactly once.
        /// </summary>
        public bool isInSafeArea = true;
        public UIGameDialogManager dialogManager;
        public Transform dialogPoint;

        public bool avatarHasResurged = true;

        /// <summary>
        /// When false, Update returns before the base update, timers and buffs, freezing this
        /// player's per-frame logic.
        /// </summary>
        public bool isRun = true;

        public override void Update(float deltaTime)
        {
            if (!isRun)
            {
                return;
            }

            // Base update, timers and buffs run before the isGod check, so timers and buff expiry
            // keep advancing during spawn protection.
            base.Update(deltaTime);
            m_timerManager.UpdateTimer(deltaTime);
            GetBuffManager().UpdateBuffs();

            // isGod is true until SetStartGod(false), so everything below, including energy,
            // safe-zone checks and visibility, waits for the battle to start.
            if (isGod)//出生保护状态
            {
                return;
            }

            if (!Util.s_offlineMode)
            {
                // Passive energy gain runs only online and outside Survival, for every player
                // rather than only the local one.
                if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
                {
                    if (isLocalPlayer)
                    {
                        if (mp < mpMax)
                        {
                            m_addMpTimer += deltaTime;
                            if (m_addMpTimer >= 2.0f)
                            {
                                m_addMpTimer = 0.0f;
                            }
                        }
                        if (hp < hpMax)
                        {
                            m_addHpTimer += deltaTime;
                            if (m_addHpTimer >= 2.0f)
                            {
                                m_addHpTimer = 0.0f;
                            }
                        }
                    }

                    // The accumulator is reset to 0 rather than reduced by 1, so the overshoot is
                    // dropped: reaching 1.03 gives one tick and starts the next second from 0.
                    m_timer += UnityEngine.Time.deltaTime;
                    if (m_timer >= 1.0f)
                    {
                        m_timer = 0.0f;
                        energy += energyRes;
                        energy = Mathf.Min(energy, 100);
                    }
                }
            }
            // The safe-zone and skill-cooldown checks run only for the online local player in
            // Survival; the grass visibility block below runs for every player online.
            if (!Util.s_offlineMode)
            {
                if (isLocalPlayer)
                {
                    if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                    {
                        float radius = DataCenter.State().survivalLastSafeRange;
                        // Despite its name, dx holds the squared distance, and it is compared with
                        // radius squared to avoid a square root: radius 10 and a distance of 12
                        // give 144 > 100, so the player is outside.
                        float dx = (this.GetTransform().position - DataCenter.State().survivalLastCenter).sqrMagnitude;
                        if (dx > radius * radius)
                        {
                            // isInSafeArea turns the per-frame check into edge detection, so the
                            // sound, overlay, alert, log text and EnterRadite request fire once
                            // per exit, and ExitRadite once per return.
                            if (isInSafeArea)
                            {
                                GameLogic.Instance.audioManager.PlayAudio("danger");
                                UISurvivalModeManager.Instance.SetRaditionCoverVisiable(true);
                                UIShowMessageBox.Instance.ShowRadiateAlert();
                                wsProtocalManager.Instance.SendRequest(Command.Type.EnterRadite);
                                isInSafeArea = false;
                                UIGameLogManager.Instance.SetTextWithLcalization("bat_warning_0002");
                            }
                        }
                        else
                        {
                            if (!isInSafeArea)
                            {
                                isInSafeArea = true;
                                wsProtocalManager.Instance.SendRequest(Command.Type.ExitRadite);
                                GameLogic.Instance.audioManager.StopAudio("danger");
                                UISurvivalModeManager.Instance.SetRaditionCoverVisiable(false);
                            }
                        }

                        // Cooldown counts down in real seconds and is clamped at 0; UseSkill sets
                        // it to 60 and refuses while it is above 0.
                        if (skillCD > 0)
                        {
                            skillCD -= UnityEngine.Time.deltaTime;
                            skillCD = Mathf.Max(skillCD, 0);
                        }
                    }
                }
                // Visibility is recomputed every frame while the Cheat buff is absent; while the
                // buff is present, the else branch below removes it as soon as isFire is set.
                if (!GetBuffManager().HasBuff(Defined.BuffType.Cheat))
                {
                    // Inside grass, a visible player is drawn at half alpha and a hidden one at
                    // alpha 0; outside grass the model is fully opaque.
                    if (isInGrass)
                    {
                        // The local player always sees itself, and a player with the Visiable buff
                        // is shown even in grass.
                        if (isLocalPlayer || GetBuffManager().HasBuff(Defined.BuffType.Visiable))
                        {
                            SetVisible(true);
                            SetHpBarVisable(true);
                            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                            {
                                faceIndicate.SetActive(true);
                            }
                            SetModelColor(new Color(
                                GetModelColor().r,
                                GetModelColor().g,
                                GetModelColor().b,
                                0.5f));
                        }
                        else
                        {
                            // Another player in grass is seen when the local player stands in
                            // grass with the same grassID.
                            if (GameLogic.Instance.player.isInGrass && GameLogic.Instance.player.grassID == grassID)
                            {
                                SetVisible(true);
                                SetHpBarVisable(true);
                                if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                                {
                                    faceIndicate.SetActive(true);
                                }
                                SetModelColor(new Color(
                                    GetModelColor().r,
                                    GetModelColor().g,
                                    GetModelColor().b,
                                    0.5f));
                            }
                            else
                            {
                                // If this player hit the local player, it stays visible until that
                                // hit's "view" timer on the local player runs out, then it is
                                // dropped from the list and hidden again.
                                if (GameLogic.Instance.player.fightingList.Contains(this))
                                {
                                    // The key "view" + id matches the key OnHit added to the local
                                    // player's timer manager when this player hit it.
                                    if (GameLogic.Instance.player.TimerMnager.isFinish("view" + id))
                                    {
                                        GameLogic.Instance.player.fightingList.Remove(this);
                                        GameLogic.Instance.player.TimerMnager.RemoveTime("view" + id);
                                        SetVisible(false);
                                        SetHpBarVisable(false);
                                        if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                                        {
                                            faceIndicate.SetActive(false);
                                        }
                                        SetModelColor(new Color(
                                        GetModelColor().r,
                                        GetModelColor().g,
                                        GetModelColor().b,
                                        0f));
                                    }
                                    else
                                    {
                                        SetVisible(true);
                                        SetHpBarVisable(true);
                                        if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                                        {
                                            faceIndicate.SetActive(true);
                                        }
                                        SetModelColor(new Color(
                                            GetModelColor().r,
                                            GetModelColor().g,
                                            GetModelColor().b,
                                            0.5f));
                                    }
                                }
                                else
                                {
                                    // Not sharing grass and not a recent attacker: this player is
                                    // hidden, its bars are off, and alpha is 0.
                                    SetVisible(false);
                                    SetHpBarVisable(false);
                                    if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                                    {
                                        faceIndicate.SetActive(false);
                                    }
                                    SetModelColor(new Color(
                                        GetModelColor().r,
                                        GetModelColor().g,
                                        GetModelColor().b,
                                        0f));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside grass, the model is always shown at full alpha.
                        SetVisible(true);
                        SetHpBarVisable(true);
                        if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                        {
                            faceIndicate.SetActive(true);
                        }
                        SetModelColor(new Color(
                            GetModelColor().r,
                            GetModelColor().g,
                            GetModelColor().b,
                            1f));
                    }
                }
                else
                {
                    // Firing breaks the Cheat buff on the next frame that isFire is set.
                    if (isFire)
                        GetBuffManager().RemoveBuff(Defined.BuffType.Cheat);
                }

            }
        }

        public override void ShowDebugIndicate()
        {
        }

        public int SiteNum
        {
            get { return m_siteNum; }
            set { m_siteNum = value; }
        }

        #region implement IReturnPoint

        public override UnityEngine.Vector3 ReturnPosition
        {
            get
            {
                // Reads BoundPoint at call time, so the return point follows BoundPoint if it
                // moves.
                return BoundPoint.position;
            }
        }

        #endregion

        #region implement IDataConfig
        public override void SetGameData(DataConf.Conf_RoleData data)
        {
            base.SetGameData(data);
            // The base SetGameData runs first, and these assignments then overwrite the defaults
            // from Initialize with role config values.
            playType = (Player.PlayerType)data.index;
            MoveSpeed = OriginalMoveSpeed = data.moveSpeed;
            hp = hpMax = data.hp;
            mpMax = mp = data.mp;

            //近战攻击属性
            hitInfo.damage = data.atk;
            attackRange = data.attackRange;             //最小攻击距离
            // A role with attackRange 0 gets shootAble false; a positive range enables shooting
            // with shootRange equal to attackRange.
            shootAble = data.attackRange > 0;
            shootRange = data.attackRange;
            //防御属性
            defPHY = data.defPHY;
            defSpell = data.defSpell;
            defMax = data.defMax;
            // shieldValue is taken from data.def only in Survival; in other modes this call leaves
            // its earlier value.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                shieldValue = data.def;
            }
            //头盔属性
            if (avatarType == Defined.AvatarType.redHat)
            {
                // The hp bonus is applied after hp is set from the role data: hp 1000 with an
                // avatar value of 250.7 gives (int)1250.7 = 1250 for both hp and hpMax.
                DataConf.Conf_AvatarData avatardata = DataCenter.Conf().GetAvatarData(1);

                hpMax = hp = (int)(hp + avatardata.value);
            }
            else if (avatarType == Defined.AvatarType.ironMask)
            {
                // The same avatar value is added to defMax and shieldValue; outside Survival the
                // shield bonus adds to whatever shieldValue already held.
                DataConf.Conf_AvatarData avatardata = DataCenter.Conf().GetAvatarData(5);

                defMax += avatardata.value;
                shieldValue += avatardata.value;
            }
            else if (avatarType == Defined.AvatarType.hood)
            {
                DataConf.Conf_AvatarData avatardata = DataCenter.Conf().GetAvatarData(9);
                // The bonus goes into both MoveSpeed and OriginalMoveSpeed, so anything that
                // restores speed from OriginalMoveSpeed keeps it.
                MoveSpeed = OriginalMoveSpeed = MoveSpeed + avatardata.value;
            }
            else if (avatarType == Defined.AvatarType.bull)
            {
                // Only this avatar clears avatarHasResurged; the other avatar types leave it as it
                // was.
                avatarHasResurged = false;
            }
            

            //锁定目标
            lockTargetRange = data.lockTargetRange;

            //初始化角色武器攻击属性
            hitInfo.killerId = uid;
            // killerId is this player's uid, so hits built from hitInfo credit this player.
            hitInfo.hurtType = Defined.HurtType.Killed;
            hitInfo.frequency = data.attackFrequency;
            hitInfo.attackNature = data.attackNature;
            hitInfo.spurtRange = data.spurtRange;
            hitInfo.spurtNature = data.spurtNature;
            hitInfo.spurtAtk = data.spurtAtk;
            hitInfo.critPro = data.critPro;
            hitInfo.critAtk = data.critAtk;
            guardRange = data.guardRange;           //警戒距离
            animInterruptTime = data.animInterruptTime;

            //AttackType
            AttackType = data.attackType;//近战远程类型

            //圣光公祷英雄
            if (playType == PlayerType.Priest)
                isFly = true;

            //杂项
            skillHitInfo = new HitInfo();
        }

        #endregion

        #region Combat

        /// <summary>
        /// 受到攻击
        /// </summary>
        /// <param name="hitInfo"></param>
        /// <returns></returns>
        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            // During protection, an empty result is returned without calling the base, so no
            // damage is applied and no attacker is recorded.
            if (isGod)
                return new HitResultInfo();
            HitResultInfo result = base.OnHit(hitInfo);

            // Only hits that landed and have a source feed the attacker-tracking used by grass
            // visibility.
            if (result.isHit && hitInfo.source != null)
            {
                // The objectType check guards the cast: only sources marked as players are treated
                // as Player.
                if (hitInfo.source.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
                {
                    Player player = (Player)hitInfo.source;
                    // The list holds each attacker once, but AddTimer is called again on every
                    // landed hit with the same key and 3 seconds.
                    if (!fightingList.Contains(player))
                        fightingList.Add(player);
                    TimerMnager.AddTimer("view" + player.id, 3f);
                }
            }
            return result;
        }

        public override HitInfo GetHitInfo()
        {
            // During a skill attack, the current skill's hit info is returned as is, skipping the
            // isServer and itemType stamping below.
            if (skillAttack)
                return heroSkillManager.GetCurrentSkill().hitInfo;
            HitInfo hitInfo = base.GetHitInfo();
            // isServer mirrors isLocalPlayer, and itemType records the weapon in use, or None when
            // no weapon is in use.
            hitInfo.isServer = isLocalPlayer;
            if (m_weaponManager.CurrentUseWeapon == null)
                hitInfo.itemType = Defined.ItemType.None;
            else
                hitInfo.itemType = m_weaponManager.CurrentUseWeapon.type;
            // Callers receive a new HitInfo built from the stamped info.
            return new HitInfo(hitInfo);
        }

        public override void HitResult(HitResultInfo result)
        {
            base.HitResult(result);

            // Only the isServer copy earns energy from damage. With a 200 threshold, hits of 150
            // and 120 make 270, so one energy tick is added and the total resets to 0; the 70
            // surplus is not carried over.
            if (isServer)
            {
                chargeEnergy += result.damage;
                if (chargeEnergy >= m_chargeOnePointNeedDamage)
                {
                    chargeEnergy = 0f;
                    energy += energyRes;
                    energy = Mathf.Min(energy, 100);
                }
            }
        }

        public override void OnDeath()
        {
            base.OnDeath();

            // Survival death clears buffs and drops gear around the body: melee weapon to the
            // back-left, ranged weapon to the back-right, and at most one item to the front-left.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                //清除所有Buff
                this.GetBuffManager().RemoveAllBuffs();
                Weapon weapon = m_weaponManager.CurrentMeleeWeapon;
                if (weapon != null)
                {
                    // Clearing m_weaponManager detaches the weapon from this player before it is
                    // reactivated as a world pickup and shown on the minimap.
                    weapon.m_weaponManager = null;
                    Vector3 position = GetTransform().position + new Vector3(-1.5f, 0, -1.5f);
                    weapon.GetTransform.position = position;
                    weapon.isActive = true;
                    weapon.GetGameObject.SetActive(true);
                    weapon.minimapIndicate.SetPosition(position);
                    audioManager.PlayAudio("itemLose");
                    if (isLocalPlayer)
                    {
                        UISurvivalModeManager.Instance.SetMeleeItem(null);
                    }
                    m_weaponManager.CurrentMeleeWeapon = null;
                }
                weapon = m_weaponManager.CurrentRangedWeapon;
                // A ranged weapon with no ammunition is not dropped and stays assigned as
                // CurrentRangedWeapon.
                if (weapon != null && weapon.m_remainingAmmunition > 0)
                {
                    weapon.m_weaponManager = null;
                    Vector3 position = GetTransform().position + new Vector3(1.5f, 0, -1.5f);
                    weapon.GetTransform.position = position;
                    weapon.isActive = true;
                    weapon.GetGameObject.SetActive(true);
                    weapon.minimapIndicate.SetPosition(position);
                    audioManager.PlayAudio("itemLose");
                    if (isLocalPlayer)
                    {
                        UISurvivalModeManager.Instance.SetShootItem(null);
                    }
                    m_weaponManager.CurrentRangedWeapon = null;
                    // The camera is sent back to the body only when a ranged weapon was dropped
                    // and the local player's camera is not in its default state.
                    if (isLocalPlayer && GameLogic.Instance.CameraState != GameLogic.CameraStateType.Default)
                    {
                        GameLogic.Instance.CameraMoveTarget = GetTransform();
                        GameLogic.Instance.CameraState = GameLogic.CameraStateType.MoveToTarget;
                    }
                }
                // The in-use weapon reference is cleared whether or not anything was dropped.
                m_weaponManager.CurrentUseWeapon = null;
                // The heavier of the two item slots is dropped, and a tie goes to slot 1: weights
                // 3 and 3 give index 1; with one slot filled, that slot drops; with both empty,
                // dropIndex stays -1 and nothing drops.
                int dropIndex = -1;
                if (currentItem[0] != null)
                {
                    if (currentItem[1] != null)
                    {
                        dropIndex = currentItem[0].weight > currentItem[1].weight ? 0 : 1;
                    }
                    else
                    {
                        dropIndex = 0;
                    }
                }
                else
                {
                    if (currentItem[1] != null)
                    {
                        dropIndex = 1;
                    }
                }
                // Only the chosen item is dropped; the other slot keeps its item.
                if (dropIndex != -1)
                {
                    Vector3 position = GetTransform().position + new Vector3(-1.5f, 0, 1.5f);
                    currentItem[dropIndex].GetTransform.position = position;
                    currentItem[dropIndex].isActive = true;
                    currentItem[dropIndex].GetGameObject.SetActive(true);
                    currentItem[dropIndex] = null;
                    if (isLocalPlayer)
                    {
                        UISurvivalModeManager.Instance.SetItemIcon(dropIndex, null);
                    }
                    audioManager.PlayAudio("itemLose");
                }
            }
        }

        public override void OnDeathOver()
        {
            SetVisible(false, false);
            SetHpBarVisable(false);

            // Offline, the body is moved back to spawnPosition as soon as the death sequence ends.
            if (Util.s_offlineMode)//单机模式中设置请求复活中
                GetTransform().position = spawnPosition;
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void Resurgence()
        {
            // Clears skillHit, shows the model and bars, and puts the AI back into its default
            // state.
            skillHit = false;
            SetHpBarVisable(true);
            SetVisible(true);
            SwitchFSM(GetDefaultAIState());
        }

        #endregion

        public void InitTargetArrow(bool isAllian)
        {
            // Only one arrow variant is active at a time, and targetArrow is set to the active
            // one.
            if (isAllian)
            {
                targetArrowAllian.SetActive(true);
                targetArrowEnemy.SetActive(false);
                targetArrow = targetArrowAllian;
            }
            else
            {
                targetArrowAllian.SetActive(false);
                targetArrowEnemy.SetActive(true);
                targetArrow = targetArrowEnemy;
            }
        }

        /// <summary>
        /// 初始化血条
        /// </summary>
        public virtual void InitHpBar(bool isAllian)
        {
            // Chooses the ally or enemy bar, activates only that one, and stores it in hpBar for
            // SetHpBarVisable.
            if (isAllian)
            {
                hpBarAllian.SetActive(true);
                hpBarEnemy.SetActive(false);
                hpBar = hpBarAllian;
            }
            else
            {
                hpBarAllian.SetActive(false);
                hpBarEnemy.SetActive(true);
                hpBar = hpBarEnemy;
            }
        }

        public void SetHpBarVisable(bool visable)
        {
            // The mana bar is toggled together with whichever health bar InitHpBar selected.
            hpBar.SetActive(visable);
            mpBar.SetActive(visable);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // After both bar objects are destroyed, the references are set to null, so a later
            // SetHpBarVisable throws NullReferenceException.
            Object.Destroy(hpBarAllian);
            Object.Destroy(hpBarEnemy);
            hpBarAllian = null;
            hpBarEnemy = null;
            hpBar = null;
        }

        /// <summary>
        /// Exposes the timer manager so other players' Update can check and remove the "view"
        /// timers stored here.
        /// </summary>
        public TimerManager TimerMnager
        {
            get
            {
                return m_timerManager;
            }
        }

        public override void UseSkill()
        {
            // base.UseSkill runs before the cooldown check, so only the Survival item effects
            // below are limited by skillCD.
            base.UseSkill();

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                if (skillCD > 0)
                {
                    return;
                }
                else
                {
                    // A 60-second cooldown starts on every accepted use, even when roleIndex
                    // matches none of the cases below.
                    skillCD = 60;
                   
                }
                // Cases 13 and 15 build a temporary GameItem(-1) from item config and apply it to
                // this player at once; cases 14 and 16 spawn a pickup at skillPosition, offline
                // only.
                switch (roleIndex)
                {
                    case 13:
                        Defined.ItemType type = Defined.ItemType.SpeedShoes;
                        DataConf.ItemData data = DataCenter.Conf().GetItemData((int)type);

                        GameItem item = new GameItem(-1);
                        item.type = type;
                        item.value = data.value;
                        item.duration = data.duration;
                        item.UseItem(this);
                        item = null;
                        break;
                    case 14:
                        if (Util.s_offlineMode)
                        {
                            type = Defined.ItemType.BloodBag;
                            data = DataCenter.Conf().GetItemData((int)type);
                            // Resources.Load returns null when "Items/" + fileName is missing, and
                            // Instantiate then throws; the spawned GameItemTrigger is linked to
                            // the item so the pickup can be collected.
                            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Items/" + data.fileName));
                            item = new GameItem(-1);
                            go.name = item.name = data.name;
                            item.type = type;
                            item.value = data.value;
                            item.duration = data.duration;
                            item.Initialize(go);
                            item.GetTransform.position = skillPosition;
                            GameItemTrigger gt = item.GetGameObject.GetComponent<GameItemTrigger>();
                            gt.gameItem = item;
                        }
                        break;
                    case 15:
                        type = Defined.ItemType.Cheat;
                        data = DataCenter.Conf().GetItemData((int)type);

                        item = new GameItem(-1);
                        item.type = type;
                        item.value = data.value;
                        item.duration = data.duration;
                        item.UseItem(this);
                        item = null;

                        break;
                    case 16:
                        if (Util.s_offlineMode)
                        {
                            type = Defined.ItemType.Telescope;
                            data = DataCenter.Conf().GetItemData((int)type);
                            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Items/" + data.fileName));
                            item = new GameItem(-1);
                            go.name = item.name = data.name;
                            item.type = type;
                            item.value = data.value;
                            item.duration = data.duration;
                            item.Initialize(go);
                            item.GetTransform.position = skillPosition;
                            GameItemTrigger gt = item.GetGameObject.GetComponent<GameItemTrigger>();
                            gt.gameItem = item;
                        }
                        break;
                }
            }

        }

        public void SetAvatar(string avatarName)
        {
            // avatarName has to match a skin name in the Spine skeleton data.
            GetSkeletonAnimation().skeleton.SetSkin(avatarName);
        }

        public void SelectEmoji(int index)
        {
            // A new emoji starts only when none is showing; the chosen animation loops on track 0,
            // and nothing in this method turns it off.
            if (!m_animEmoji.gameObject.activeInHierarchy)
            {
                DataConf.EmojiData data = DataCenter.Conf().GetEmojiData(index);
                m_animEmoji.gameObject.SetActive(true);
                m_animEmoji.state.SetAnimation(0, data.actionName, true);
            }
        }

        public void SetStartGod(bool isGod)
        {
            if (isGod)
            {
                isBattleStart = false;
                if (isLocalPlayer)
                {
                    // float.MaxValue keeps the splash running until the Stop call in the false
                    // branch.
                    GetColorEffect().PlayGodSplash(float.MaxValue);
                }
                else
                {
                    // Other players under protection are fully hidden: model, bars, minimap marker
                    // and face indicator, with alpha 0.
                    SetVisible(false);
                    SetHpBarVisable(false);
                    visableOnMinimap = false;
                    faceIndicate.SetActive(false);
                    SetModelColor(new Color(
                        1f,
                        1f,
                        1f,
                        0));
                }
            }
            else
            {
                isBattleStart = true;
                if (isLocalPlayer)
                {
                    GetColorEffect().Stop();
                }
                else
                {
                    SetVisible(true);
                    SetHpBarVisable(true);
                    visableOnMinimap = true;
                    faceIndicate.SetActive(true);
                    SetModelColor(new Color(
                         1f,
                         1f,
                         1f,
                         1f));
                }
            }
        }

        public override bool isGod
        {
            get
            {
                // Derived from isBattleStart, so isGod can only be changed through SetStartGod,
                // and Update and OnHit read it to stop per-frame logic and ignore hits.
                return !isBattleStart;
            }
        }
    }
}
