/*
 * Builds one weapon from its configuration record and then performs its attacks: melee and sector
 * strikes, instant or projectile shots, and thrown area attacks. The constructor instantiates the
 * world model, a fire-sound source, an optional muzzle particle effect and, when the record names
 * a bullet type, a pool of inactive bullets with their movement components and landing handlers. A
 * WeaponManager must equip the weapon and set m_weaponManager before Fire, StartFireEffect,
 * AttachSprite, AddAmmunition or GetHitinfo are called, because all of them read the holder
 * through it. Fire consumes one unit of ammunition, which for melee weapons is their durability,
 * and builds damage through GetHitinfo. AttackPermit, StartAttack and OnUpdate together run the
 * cooldown timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TALTATOR {
    /// <summary>
    /// 武器类
    /// </summary>
    public class Weapon : GameItem
    {
        //////////////////武器共通属性//////////////////
        //武器类型
        public Defined.WeaponType m_weaponType;
        //武器名
        public string m_weaponName;
        //源文件名
        public string m_sourceFileName;
        //攻击动作名称
        public string m_attackAnimationName;
        //背后攻击动作名称
        public string m_backAttackAnimationName;
        //瞄准动作名
        public string m_aimAnimationName;
        //背后瞄准动作名
        public string m_backAimAnimationName;
        //射击延迟
        public float m_firingDelay;
        //射击时间
        public float m_firingTime;
        //射击间隔
        public float m_firingCoolDown;
        //操作类型
        public Defined.WeaponOperationType m_operationType;
        //技能目标类型
        public Defined.TargetType m_targetType;

        //最大弹药量
        public int m_maxAmmunition;
        //剩余弹药量
        public int m_remainingAmmunition;
        //射程
        public float m_attackRange;
        //攻击范围
        public float m_attackWidth;
        //打击信息
        public HitInfo m_hitinfo;
        //耐久最大值
        public float m_maxEndurance;
        //耐久当前值
        public float m_currentEndurance;

        /// <summary>
        /// Muzzle particle effect; it stays null when the configured fire-effect index has no
        /// effect data, and StartFireEffect and FinishFireEffect check for that.
        /// </summary>
        private EffectParticleControl m_fireEffect = null;
        /// <summary>
        /// Base hearing distance of the fire sound; StartFireEffect scales it by the holder's
        /// silencer rate before using it.
        /// </summary>
        public float m_soundRange;
        public float m_muzzleRange;

        /// <summary>
        /// Name of the sound-event prefab under Resources/SoundEvent; the instantiated prefab keeps
        /// this exact name.
        /// </summary>
        string m_fireSound = null;
        /// <summary>
        /// Parent object "fireSound" placed under the shared sound root; it is moved to the muzzle
        /// or melee point before each trigger.
        /// </summary>
        Transform m_fireSoundTransform = null;
        TAudioEffectRandom m_fireSoundController = null;
        /// <summary>
        /// Set by WeaponManager while the weapon is equipped and cleared to null when it is
        /// dropped; Fire returns false while it is null.
        /// </summary>
        public WeaponManager m_weaponManager = null;

        private GameObject m_model = null;
        /// <summary>
        /// Bullet pool, created only when the weapon data has a bullet type other than -1.
        /// </summary>
        private OMH2ObjectBuffer m_bulletBuffer = null;       //子弹缓冲区
        
        /// <summary>
        /// True when the configured cooldown is 0.35 seconds or less.
        /// </summary>
        private bool m_fireRapid = false;

        ///////////////////public property//////////////////
        public float m_attackTimer = 0.0f;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="weaponData">武器数据</param>
        public Weapon(DataConf.WeaponData weaponData, int id) : base(id)
        {
            this.m_weaponType = weaponData.m_weaponType;
            this.m_weaponName = weaponData.m_weaponName;
            this.m_sourceFileName = weaponData.m_sourceFileName;
            this.m_firingDelay = weaponData.m_firingDelay;
            this.m_firingTime = weaponData.m_firingTime;
            this.m_firingCoolDown = weaponData.m_firingCoolDown;
            this.m_operationType = weaponData.m_operationType;
            this.m_targetType = weaponData.m_targetType;

            this.m_maxAmmunition = weaponData.m_maxAmmunition;
            // New weapons start half full by integer division, so a maximum of 30 gives 15 and a
            // maximum of 7 gives 3.
            m_remainingAmmunition = m_maxAmmunition / 2;
            this.m_attackRange = weaponData.m_attackRange;
            this.m_attackWidth = weaponData.m_attackWidth;
            this.m_hitinfo = new HitInfo();
            this.m_hitinfo.damage = weaponData.m_damage;
            this.m_hitinfo.hitEffectType = weaponData.hitEffect;

            // The buff list is created only when the data has at least one buff; otherwise
            // m_hitinfo.buffs keeps whatever the HitInfo constructor gave it.
            if (weaponData.buffs != null && weaponData.buffs.Count > 0)
            {
                this.m_hitinfo.buffs = new List<Buff>();
                foreach (DataConf.Conf_BuffGameData buff in weaponData.buffs)
                {
                    // A configured isDebuff of exactly 1 marks a debuff; every other value is
                    // treated as a positive buff.
                    Buff b = new Buff(buff.type, buff.value, buff.interval, buff.duration, buff.isDebuff == 1);
                    DataConf.Conf_BuffBaseData buffBaseData = DataCenter.Conf().GetBuffBaeData((int)buff.type);
                    // The icon sprite is loaded only when the buff's base data names an icon file;
                    // otherwise b.icon is left unset.
                    if (!string.IsNullOrEmpty(buffBaseData.iconFileName))
                    {
                        b.icon = FileManager.loadBuffIconsSpriteFromAB("battle/ui/bufficons", buffBaseData.iconFileName);
                    }
                    m_hitinfo.buffs.Add(b);
                }
            }

            this.m_maxEndurance = weaponData.m_endurance;
            this.m_currentEndurance = this.m_maxEndurance;

            m_fireSound = weaponData.fireSound;
            m_soundRange = weaponData.soundRange;
            m_muzzleRange = weaponData.muzzleRange;

            // create model
            m_gameObject = GameObject.Instantiate(FileManager.loadBattleItemFroemAB(m_sourceFileName), Vector3.zero, Quaternion.identity);
            // The model is instantiated from the asset bundle at the world origin, and callers
            // move it later.
            m_transform = m_gameObject.transform;

            // The prefab must contain a direct child named "model"; the sprite shown on the
            // holder's skeleton is taken from the first SpriteRenderer found in the hierarchy.
            m_model = this.m_transform.Find("model").gameObject;
            //// attach the weapon's sprite
            m_sprite = m_gameObject.GetComponentInChildren<SpriteRenderer>().sprite;

            m_attackTimer = 0.0f;

            // load the fire sound
            GameObject fireSoundSource = new GameObject();
            fireSoundSource.name = "fireSound";
            m_fireSoundTransform = fireSoundSource.transform;
            GameObject soundObject = Resources.Load("SoundEvent/" + m_fireSound) as GameObject;
            // The instantiated copy is renamed so its name matches m_fireSound, and its
            // TAudioEffectRandom becomes the controller that Fire and StartFireEffect trigger.
            if (m_fireSound != null)
            {
                soundObject = GameObject.Instantiate<GameObject>(soundObject);
                // name the sound object without clone
                soundObject.name = m_fireSound;
                // attach it to the sound source object
                soundObject.transform.SetParent(m_fireSoundTransform);
                soundObject.transform.localPosition = Vector3.zero;
                m_fireSoundController = soundObject.GetComponent<TAudioEffectRandom>();
            }
            // The sound source is parented to the shared sound root rather than to the weapon, so
            // it stays usable while the weapon object is deactivated after pickup.
            m_fireSoundTransform.SetParent(BattleBufferManager.s_soundRoot);
            m_fireSoundTransform.localPosition = Vector3.zero;

            // load the effect
            
            DataConf.EffectData effectData = DataCenter.Conf().GetEffectDataByIndex(weaponData.fireEffect);
            // The effect is created only when GetEffectDataByIndex returns data for the configured
            // index.
            if (effectData != null)
            {
                GameObject particleEffectObject = GameObject.Instantiate(FileManager.loadBattleEffectFroemAB(effectData.fileName));
                particleEffectObject.transform.SetParent(BattleBufferManager.s_effectObjectRoot.transform);
                // The effect is spawned at half scale under the shared effect root and
                // repositioned to the fire point on each shot.
                particleEffectObject.transform.localScale = Vector3.one * 0.5f;
                particleEffectObject.transform.localPosition = Vector3.zero;
                m_fireEffect = particleEffectObject.AddComponent<EffectParticleControl>();
                m_fireEffect.loop = m_fireRapid;
            }



            m_fireRapid = weaponData.m_firingCoolDown <= 0.35f;

            // load the bullets
            if (weaponData.bulletType != -1)
            {
                // The pool grows with fire rate, for example a cooldown of 0.35 gives 8 + 1 = 9
                // bullets, 0.7 gives 4 + 1 = 5, and 0.1 gives (int)28 + 1 = 29.
                int size = (int)((0.35f / weaponData.m_firingCoolDown) * 8) + 1;     //射速最慢对应8个子弹
                DataConf.BulletData bulletData = DataCenter.Conf().GetBulletDataByIndex(weaponData.bulletType);
                // Bullets with speed 30 or more do not use real collision; Fire then applies their
                // hits at once with a direction query, and they go on the dummy layer.
                if (bulletData.speed >= 30)
                {
                    isIsRealBulletCollide = false;
                }
                else
                {
                    isIsRealBulletCollide = true;
                }
                // Every slot is filled here, so GetObject in Fire hands out bullets prepared by
                // this loop.
                m_bulletBuffer = new OMH2ObjectBuffer(size);
                for (int i = 0; i < m_bulletBuffer.Size; i++)
                {
                    Bullet bullet = new Bullet();
                    bullet.attribute = new Bullet.BulletAttribute();
                    bullet.attribute.speed = bulletData.speed;
                    bullet.attribute.trajectoryType = bulletData.trajectoryType;
                    bullet.attribute.effectHit = weaponData.hitEffect;
                    // Sniper and GangTieShouTao bullets penetrate; the weapon-level isPenetrate
                    // flag follows the same rule and drives instant hits in Fire.
                    if (m_weaponType == Defined.WeaponType.Sniper || m_weaponType == Defined.WeaponType.GangTieShouTao)
                    {
                        isPenetrate = bullet.attribute.isPenetrate = true;
                    }
                    else
                    {
                        isPenetrate = bullet.attribute.isPenetrate = false;
                    }
                    // The bullet prefab is passed straight to Initialize, under the tag
                    // "dts_bullet".
                    GameObject bulletObj = FileManager.loadBattleEffectFroemAB(bulletData.fileName); //加快读取速度
                                                                                                     //加载适当的trigger

                    bullet.Initialize(bulletObj, "dts_bullet");

                    //投掷物特效
                    if (bulletData.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking)
                    {
                        // Tracking bullets get TrackingMove; Bezier bullets get an arc mover that
                        // does not destroy itself, calling OnLanding just before it ends and
                        // HitEffect when it ends.
                        bullet.GetGameObject().AddComponent<TrackingMove>();
                    }
                    else if (bulletData.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
                    {
                        ArrowPathBezier3D bezierMove = bullet.GetGameObject().AddComponent<ArrowPathBezier3D>();
                        bezierMove.autoDestroy = false;
                        bezierMove.onPreTerminal = bullet.OnLanding;
                        bezierMove.onTerminal = bullet.HitEffect;
                    }

                    // Every bullet also gets a LinearMove, whatever its trajectory; area attacks
                    // attach their landing logic to it below.
                    LinearMove linearMove = bullet.GetGameObject().AddComponent<LinearMove>();
                    // A BulletTriggerScript is added only when the prefab lacks one, so each
                    // bullet ends up with exactly one.
                    if (bullet.GetGameObject().GetComponent<BulletTriggerScript>() == null)
                    {
                        bullet.GetGameObject().AddComponent<BulletTriggerScript>();
                    }

                    // Area bullets damage many targets; the explosion effect buffer that the
                    // landing handler plays from is created here first.
                    if (m_operationType == Defined.WeaponOperationType.AreaFiring) //AOE伤害             
                    {
                        bullet.attribute.damageType = Bullet.BULLET_DAMAGE_TYPE.MULTI;       
                        if (m_weaponType == Defined.WeaponType.NuNiaoPao)
                        {
                              BattleBufferManager.Instance.CreateEffectBufferByIndex(12);
                        }
                        else {
                            BattleBufferManager.Instance.CreateEffectBufferByIndex(7);
                        }

                        // Each bullet's own handler captures that bullet, so the explosion plays
                        // where this bullet lands.
                        linearMove.onTerminal += () =>
                        {
                            if (m_weaponType == Defined.WeaponType.NuNiaoPao) {
                                BattleBufferManager.Instance.PlayEffectFromBuffer(12, bullet.GetGameObject().transform.position);
                            }
                            else {
                                BattleBufferManager.Instance.PlayEffectFromBuffer(7, bullet.GetGameObject().transform.position);
                            }
                            if (bullet.GetCreator() != null)
                            {
                                Character character = (Character)bullet.GetCreator();
                                // Every enemy within half the attack width of the landing point is
                                // hit, e.g. width 6 gives radius 3, using the hit info built at
                                // landing time.
                                OMH2ActiveObject[] enemies = character.GetEnemiesInRange(bullet.GetGameObject().transform.position, m_attackWidth / 2);
                                if (enemies != null)
                                {
                                    for (int j = 0; j < enemies.Length; j++)
                                    {
                                        OMH2ActiveObject enemy = enemies[j];
                                        if (enemy != null)
                                        {
                                            enemy.OnHit(GetHitinfo());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Debug.Log("-----------bullet.GetCreator() is null!!");
                            }
                        };

                    }

                    Collider collider = bullet.GetGameObject().GetComponent<Collider>();
                    // Non-area bullets have their collider resized to the attack width: a box gets
                    // its x size set to the width, and a sphere gets a radius of half the width.
                    if (collider != null && m_operationType != Defined.WeaponOperationType.AreaFiring)   //AOE的暂时不动作范围，美术要求设置
                    {
                        if (collider is BoxCollider)
                        {
                            BoxCollider boxCollider = (BoxCollider)collider;
                            boxCollider.size = new Vector3(m_attackWidth, boxCollider.size.y, boxCollider.size.z);
                        }
                        else if (collider is SphereCollider)
                        {
                            SphereCollider sphereCollider = (SphereCollider)collider;
                            sphereCollider.radius = m_attackWidth / 2;
                        }
                    }

                    // Colliding bullets go on the real-collide layer and instant-hit ones on the
                    // dummy layer; layer-based collision filtering depends on these two.
                    if (isIsRealBulletCollide)
                    {
                        bullet.GetGameObject().layer = GameLayer.BulletCollideReal;
                    }
                    else
                    {
                        bullet.GetGameObject().layer = GameLayer.BulletCollideDummy;
                    }

                    // Bullets start inactive under the shared bullet root until Fire takes them
                    // from the pool.
                    bullet.GetGameObject().SetActive(false);

                    bullet.GetTransform().SetParent(BattleBufferManager.s_bulletObjectRoot.transform);

                    m_bulletBuffer.AddObj(bullet);
                }
                // The hit-effect buffer is sized to match the bullet pool, so each pooled bullet
                // can show a hit at the same time.
                BattleBufferManager.Instance.CreateEffectBufferByIndex(weaponData.hitEffect, size, -1);
            }
            else {
                // Without bullets, a single hit-effect slot is created.
                BattleBufferManager.Instance.CreateEffectBufferByIndex(weaponData.hitEffect, 1, -1);
            }
        }

        /// <summary>
        /// Both flags are set only while building bullets; without bullets the real-collision flag
        /// stays true and penetration stays false.
        /// </summary>
        private bool isIsRealBulletCollide = true;
        private bool isPenetrate = false;

        ////////////////public function////////////////
        /// <summary>
        /// 射击
        /// </summary>
        /// <returns></returns>
        public bool Fire()
        {
            // Fire returns true when a unit of ammunition was used and false when the holder is
            // missing or the weapon is empty. Each operation type resolves hits differently, and
            // then ammunition, UI and dialogs are updated.
            if (m_weaponManager == null || m_weaponManager.m_character == null)
            {
                Debug.Log("------m_weaponManager or m_weaponManager.m_character is null : " + m_weaponManager);
                return false;
            }
            
            Character character = m_weaponManager.m_character;
            Vector3 position = character.GetFirePoint();
            if (m_remainingAmmunition > 0)
            {
                // Melee hits every enemy in a sector of m_attackRange in front of the holder, with
                // 60 passed as the angle argument, and plays the swing sound at the bone fire
                // point.
                if (m_operationType == Defined.WeaponOperationType.MeleeAttack)
                {
                    OMH2ActiveObject[] enemies = character.GetEnemiesInSector(character.effectPoint.position, m_attackRange, character.FaceDirection.normalized, 60f);
                    if (enemies != null)
                    {
                        for (int i = 0; i < enemies.Length; i++)
                        {
                            OMH2ActiveObject enemy = enemies[i];
                            if (enemy != null)
                            {
                                enemy.OnHit(GetHitinfo());
                            }
                        }
                    }
                    Vector3 meleePosition = m_weaponManager.m_character.GetFirePointFromBone();
                    m_fireSoundTransform.position = meleePosition;
                    m_fireSoundController.maxDistance = m_soundRange;
                    m_fireSoundController.Trigger();
                }
                else if (m_operationType == Defined.WeaponOperationType.CommonFiring || m_operationType == Defined.WeaponOperationType.Snipe)
                {
                    // With instant bullets the hit is resolved here: a penetrating weapon hits
                    // every enemy in the strip of range by width, while any other weapon hits only
                    // the enemy closest to the holder by squared distance.
                    if (!isIsRealBulletCollide)
                    {
                        int mask = character.GetEnemyLayerMask();
                        OMH2ActiveObject[] enemies = character.GetEnemiesInDirection(character.effectPoint.position, m_attackRange, m_attackWidth, character.FaceDirection.normalized);
                        if (enemies != null)
                        {
                            float minDis = float.MaxValue;
                            OMH2ActiveObject target = null;
                            for (int i = 0; i < enemies.Length; i++)
                            {
                                OMH2ActiveObject enemy = enemies[i];
                                if (enemy != null)
                                {
                                    if (isPenetrate)
                                    {
                                        enemy.OnHit(GetHitinfo());
                                    }
                                    else {
                                        float dis = (enemy.GetTransform().position - character.GetTransform().position).sqrMagnitude;
                                        if (minDis > dis)
                                        {
                                            target = enemy;
                                            minDis = dis;
                                        }
                                    }
                                }
                            }

                            if (target != null) {
                                target.OnHit(GetHitinfo());
                            }
                        }
                    }

                    // A pooled bullet is still emitted along the facing direction for the full
                    // range; for instant bullets it sits on the dummy layer.
                    Bullet bullet = (Bullet)m_bulletBuffer.GetObject();
                    bullet.SetBullet(m_weaponManager.m_character, position);
                    bullet.hitInfo = GetHitinfo();
                    bullet.Emit(m_attackRange, character.FaceDirection.normalized);
                    StartFireEffect();
                }
                else if (m_operationType == Defined.WeaponOperationType.AreaFiring)
                {
                    Vector3 skillPoint = character.skillPosition;
                    Bullet bullet = (Bullet)m_bulletBuffer.GetObject();
                    bullet.SetBullet(m_weaponManager.m_character, position);
                    // The bullet's travel distance is the distance to the skill point, so it lands
                    // there and its landing handler from the constructor deals the area damage.
                    Vector3 dire = skillPoint - position;
                    bullet.Emit(dire.magnitude, dire);
                    StartFireEffect();
                }
                else if (m_operationType == Defined.WeaponOperationType.SectorFiring)
                {
                    // Sector firing hits every enemy in a sector with 45 passed as the angle
                    // argument, with no bullet.
                    OMH2ActiveObject[] enemies = character.GetEnemiesInSector(character.effectPoint.position, m_attackRange, character.FaceDirection.normalized, 45f);
                    if (enemies != null)
                    {
                        for (int i = 0; i < enemies.Length; i++)
                        {
                            OMH2ActiveObject enemy = enemies[i];
                            enemy.OnHit(GetHitinfo());
                        }
                    }
                    StartFireEffect();
                }
                //减少弹药或耐久
                m_remainingAmmunition--;
                // The HUD and empty or broken feedback are shown only for the local player, or for
                // any holder in offline mode; melee weapons show the count as durability.
                if (m_weaponManager.m_character.isLocalPlayer || Util.s_offlineMode)
                {
                    if (m_operationType != Defined.WeaponOperationType.MeleeAttack)
                    {
                        UISurvivalModeManager.Instance.SetShootClip(m_remainingAmmunition, m_maxAmmunition);
                    }
                    else
                    {
                        UISurvivalModeManager.Instance.SetMeleeDurability(m_remainingAmmunition, m_maxAmmunition);
                    }

                    // When the count reaches zero, a melee weapon shows a broken warning, clears
                    // the HUD melee item and plays "meleeBroken"; a ranged weapon plays
                    // "clipEmpty".
                    if (m_remainingAmmunition <= 0)
                    {
                        if (m_operationType == Defined.WeaponOperationType.MeleeAttack)   //近程武器耐久值为零，播放断掉UI
                        {
                            int itemId = (int)m_weaponManager.CurrentMeleeWeapon.m_weaponType;
                            DataConf.WeaponData weaponData = DataCenter.Conf().GetWeaponData(itemId);

                            string iconName = weaponData.m_iconFileName;
                            Sprite weaponIcon = FileManager.loadSpriteFromAB("battle/ui/weaponicons", iconName);

                            UIGameLogManager.Instance.SetTextWithLcalization("bat_warning_0004");
                            UISurvivalModeManager.Instance.SetMeleeItem(null);
                           m_weaponManager.m_character.audioManager.PlayAudio("meleeBroken");
                        }
                        else  //远程武器剩余弹药为零，播放缺弹的UI
                        {
                            m_weaponManager.m_character.audioManager.PlayAudio("clipEmpty");
                            UISurvivalModeManager.Instance.PlayerClipEmptyEffect();
                        }                                             
                    }
                }
                // This block runs for every holder, not just the local player. A broken melee
                // weapon is removed from both the in-use slot and the melee slot, which also
                // clears the skeleton's weapon sprite; players then get the matching dialog.
                if (m_remainingAmmunition <= 0)
                {
                    if (m_operationType == Defined.WeaponOperationType.MeleeAttack)
                    {
                        m_weaponManager.CurrentUseWeapon = m_weaponManager.CurrentMeleeWeapon = null;
                        if (m_weaponManager.m_character.objectType == Defined.ObjectType.PLAYER)
                        {
                            Player player = (Player)m_weaponManager.m_character;
                            player.dialogManager.SetDialogEnable(Defined.DialogType.MeleeBreaked);
                        }
                    }
                    else
                    {
                        if (m_weaponManager.m_character.objectType == Defined.ObjectType.PLAYER)
                        {
                            Player player = (Player)m_weaponManager.m_character;
                            player.dialogManager.SetDialogEnable(Defined.DialogType.ClipEmpty);
                        }
                    }
                }
                return true;
            }
            else
            {
                // An empty weapon uses no ammunition; only the local player hears "dryFire", and
                // only ranged weapons also show the clip-empty HUD effect.
                if (m_weaponManager.m_character.isLocalPlayer)
                {
                    m_weaponManager.m_character.audioManager.PlayAudio("dryFire");
                    if (m_operationType != Defined.WeaponOperationType.MeleeAttack)
                    {
                        UISurvivalModeManager.Instance.PlayerClipEmptyEffect();
                    }
                }
                return false;
            }
        }

        public bool AttackPermit()
        {
            // The attack is permitted once the timer has fallen to 0.0001 or below, which also
            // covers small negative values left by OnUpdate.
            if (m_attackTimer <= 0.0001f)
            {
                return true;
            }
            return false;            
        }

        public void OnUpdate(float deltaTime)
        {
            // The timer counts down only while positive, so it can end slightly below zero;
            // WeaponManager.OnUpdate calls this for both equipped weapons.
            if (m_attackTimer > 0)
            {
                m_attackTimer -= deltaTime;
            }
        }

        public void StartAttack()
        {
            // Restarts the cooldown; after a 0.5 cooldown, AttackPermit stays false until about
            // 0.5 seconds of deltaTime have passed.
            m_attackTimer = m_firingCoolDown;
        }

        public void StartFireEffect()
        {

            // The muzzle effect and fire sound are both placed at the holder's bone fire point,
            // and the effect is turned to the facing direction.
            Vector3 position = m_weaponManager.m_character.GetFirePointFromBone();

            if (m_fireEffect != null)
            {
                m_fireEffect.GetTransform().position = position;
                m_fireEffect.GetTransform().forward = m_weaponManager.m_character.FaceDirection;
                m_fireEffect.StartEmit();
            }

            // The silencer rate scales the hearing distance, e.g. range 20 with rate 0.5 gives 10,
            // and the sound controller's maxDistance uses the same value.
            float actualSoundRange = m_soundRange * m_weaponManager.m_character.silenserRate;
            m_fireSoundTransform.position = position;
            m_fireSoundController.maxDistance = actualSoundRange;
            m_fireSoundController.Trigger();

            // The player is compared with the scaled range by squared distance, e.g. 10 becomes
            // 100. When a character other than the player fires within that range, the shooter
            // receives a Visiable buff.
            if (m_weaponManager.m_character != GameLogic.Instance.player && (m_weaponManager.m_character.GetTransform().position - GameLogic.Instance.player.GetTransform().position).sqrMagnitude <= actualSoundRange * actualSoundRange)
            {
                if (GameLogic.Instance.player.avatarType == Defined.AvatarType.jeans)
                {
                    DataConf.Conf_AvatarData avatarData = DataCenter.Conf().GetAvatarData((int)Defined.AvatarType.jeans);
                    // The buff lasts 10 seconds, plus the jeans avatar's configured duration when
                    // the player's avatar is jeans.
                    Buff b = new Buff(Defined.BuffType.Visiable, 0.0f, 10f + avatarData.duration, 10f + avatarData.duration, true);
                    IBuffManager m_buffManager = m_weaponManager.m_character.GetBuffManager();
                    m_buffManager.AddBuff(b);
                }
                else
                {
                    Buff b = new Buff(Defined.BuffType.Visiable, 0.0f, 10f, 10f, true);
                    IBuffManager m_buffManager = m_weaponManager.m_character.GetBuffManager();
                    m_buffManager.AddBuff(b);
                }
            }
        }

        public void FinishFireEffect()
        {
            if (m_fireEffect != null)
            {
                m_fireEffect.StopEmit();
            }
        }

        public void AttachSprite()
        {
            // The weapon sprite is attached to the holder's "weapon" skeleton slot through the
            // manager's SpriteAttacher.
            m_weaponManager.m_spriteAttacher.sprite = m_sprite;
            m_weaponManager.m_spriteAttacher.slot = "weapon";
            m_weaponManager.m_spriteAttacher.Attach();
        }

        /// <summary>
        /// 剩余弹药增加
        /// </summary>
        /// <param name="value">增加的弹药量</param>
        public void AddAmmunition(int value)
        {
            // The count is capped at the maximum, e.g. 25 of 30 plus 10 gives 30; only the upper
            // bound is enforced.
            m_remainingAmmunition += value;
            m_remainingAmmunition = Mathf.Min(m_remainingAmmunition, m_maxAmmunition);
            if (m_weaponManager.m_character.isLocalPlayer)
            {
                if (m_operationType == Defined.WeaponOperationType.MeleeAttack)
                {
                    UISurvivalModeManager.Instance.SetMeleeDurability(m_remainingAmmunition, m_maxAmmunition);           
                }
                else
                {
                    UISurvivalModeManager.Instance.SetShootClip(m_remainingAmmunition, m_maxAmmunition);
                }
            }
        }

        /// <summary>
        /// 获取打击信息
        /// </summary>
        /// <returns></returns>
        public HitInfo GetHitinfo()
        {
            // isShoot is written on the shared template before it is copied; area attacks always
            // count as shooting, so thrown attacks use ranged buff effects.
            if (m_weaponManager != null && m_weaponManager.m_character != null) {

                m_hitinfo.isShoot = m_weaponManager.m_character.isShoot 
                  || m_weaponManager.m_character.isShootOnce || m_operationType == Defined.WeaponOperationType.AreaFiring;  //投掷物使用远程武器的技能，有远程武器的buff属性攻击
            }
            // The bonuses below change only this new instance, so the template keeps its
            // configured damage.
            HitInfo hitinfo = new HitInfo(m_hitinfo);
            // The batMan bonus is added first and the melee multiplier is applied after it, e.g.
            // 10 + 5 = 15, then times 2 = 30.
            if (!hitinfo.isShoot && m_weaponManager.m_character.objectType == Defined.ObjectType.PLAYER)
            { //近身攻击有蝙蝠侠增益Buff加成
                Player player = (Player)m_weaponManager.m_character;
                if (player.avatarType == Defined.AvatarType.batMan)
                {
                    DataConf.Conf_AvatarData avatarData = DataCenter.Conf().GetAvatarData((int)Defined.AvatarType.batMan);
                    hitinfo.damage += avatarData.value;
                }
            }

            if (m_operationType == Defined.WeaponOperationType.MeleeAttack && m_weaponManager.m_character.MeleeDamageMultiplier != 1.0f)
            { //近身攻击有额外伤害加成Buff
                hitinfo.damage *= m_weaponManager.m_character.MeleeDamageMultiplier;
            }
            // itemType comes from the manager's current in-use weapon, which can differ from this
            // weapon.
            hitinfo.itemType = m_weaponManager.CurrentUseWeapon.type;

            return hitinfo;
        }
    }
}
