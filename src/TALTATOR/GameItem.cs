/*
 * Represents a pickup in the battle scene as a plain object, not a component, that wraps a spawned
 * GameObject and applies the item's effect to a Player. It holds the item's configured type,
 * value, duration and weight. GameItemManager constructs it with an id, fills those properties,
 * then calls Initialize; GetTransform stays null until Initialize runs. UseItem branches on type:
 * it sends hp or armour requests for the local player, adds timed buffs, tops up ammunition, or
 * builds a standing decoy copy of the character. Dispose destroys the scene objects the item owns,
 * including its minimap marker.
 */
using TALTATOR;
using Spine.Unity;
using Spine.Unity.Modules;
using System;
using UnityEngine;

namespace TALTATOR
{
    public class GameItem
    {
        public Defined.ItemType type { set; get; }
        public string name { set; get; }
        /// <summary>
        /// UseItem reads value and duration differently per type. They can be a buff amount, a
        /// fraction of maximum ammunition, or the decoy's damage and damage range. CreateItem also
        /// reads them as a heal point's radius, and GameItemTrigger reads duration as a heal
        /// point's standing time.
        /// </summary>
        public float value { set; get; }
        public float duration { set; get; }
        public int weight { set; get; }

        protected GameObject m_gameObject;
        protected Transform m_transform;

        protected Sprite m_sprite;

        /// <summary>
        /// This is the key GameItemManager stores the item under and the id sent in GameGetItem
        /// requests. ItemPoint and the offline test set both create items with negative ids.
        /// </summary>
        private int m_id;
        protected Sprite m_iconSprite;

        public MinimapIndicate minimapIndicate { set; get; }

        /// <summary>
        /// Only Initialize sets this flag to true and only Dispose sets it back to false.
        /// </summary>
        private bool m_active = true;

        public GameItem(int id)
        {
            m_id = id;
        }

        /// <summary>
        /// The object must have a direct child named "model", or the .gameObject access on the Find
        /// result throws. If the model has a SpriteRenderer, its sprite becomes Sprite, and through
        /// that the default IconSprite.
        /// </summary>
        public virtual void Initialize(GameObject prefab)
        {
            m_gameObject = prefab;
            m_transform = m_gameObject.transform;
            var model = m_gameObject.transform.Find("model").gameObject;

            var sprite = model.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                m_sprite = sprite.sprite;
            }
            var behave = model.AddComponent<GameObject2DLookAtCamera>();
            m_active = true;
        }

        public GameObject GetGameObject { get { return m_gameObject; } }
        public Transform GetTransform { get { return m_transform; } }

        public Sprite Sprite { get { return m_sprite; } }
        /// <summary>
        /// When no icon was assigned, the getter falls back to Sprite and caches it in
        /// m_iconSprite. Weapons get an explicit icon loaded from the bundle in CreateItem instead.
        /// </summary>
        public Sprite IconSprite
        {
            get
            {
                if (m_iconSprite == null)
                {
                    m_iconSprite = Sprite;
                }
                return m_iconSprite;
            }
            set { m_iconSprite = value; }
        }

        public int Id { get { return m_id; } }
        /// <summary>
        /// Every type at or after RangedWeaponStart in enum order counts as a weapon. CreateItem
        /// uses the same comparison to choose the Weapon path.
        /// </summary>
        public bool isWeapon
        {
            get
            {
                return (type >= Defined.ItemType.RangedWeaponStart);
            }
        }

        /// <summary>
        /// Checks two inclusive ranges, the base melee range and the DLC range. GameItemTrigger
        /// tests this only after isWeapon, so a melee type reaches the melee branch only if it also
        /// sorts at or after RangedWeaponStart.
        /// </summary>
        public bool isMeleeWeapon
        {
            get
            {
                return ((type >= Defined.ItemType.MeleeWeaponStart && type <= Defined.ItemType.MeleeWeaponEnd) || (type >= Defined.ItemType.DLCMeleeWeaponStart && type <= Defined.ItemType.DLCMeleeWeaponEnd));
            }
        }
        public bool isActive { get { return m_active; } set { m_active = value; } }

        /// <summary>
        /// amount and tDuration are local copies, so avatar bonuses never change the item's stored
        /// value and duration. Types with no case here do nothing.
        /// </summary>
        public virtual void UseItem(Player character)
        {
            float amount = value;
            float tDuration = duration;

            // This duration bonus is applied before the switch, but only the buff cases read
            // tDuration. For example, bonus value 0.5 turns a 10 s duration into 10 + 10 × 0.5 =
            // 15 s.
            if (character.avatarType == Defined.AvatarType.whiteBeard)
            {
                var tempAvatar = DataCenter.Conf().GetAvatarData(4);
                tDuration += tDuration * tempAvatar.value;
            }

            switch (type)
            {
                case Defined.ItemType.BloodBag:

                    // Only the local player sends the hp request, with amount truncated to int;
                    // for any other character the case only plays the effect.
                    if (character.isLocalPlayer)
                    {
                        wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, (int)amount);
                    }

                    character.PlayerEffect("LightGreen");
                    break;
                case Defined.ItemType.Armor:

                    // Adds the avatar bonus as a fraction of amount. For example, amount 20 with
                    // bonus 0.25 becomes 25 before it is sent or applied.
                    if (character.avatarType == Defined.AvatarType.screwBrain)
                    {
                        var tempAvatar = DataCenter.Conf().GetAvatarData(3);
                        amount += amount * tempAvatar.value;
                    }

                    // The local player asks the server for the armour. Other characters gain
                    // shield directly only in offline mode, clamped to defMax: shield 80 plus 30
                    // with defMax 100 ends at 100.
                    if (character.isLocalPlayer)
                    {
                        wsProtocalManager.Instance.SendRequest(Command.Type.UpdateDef, (int)amount);
                    }
                    else
                    {
                        if (Util.s_offlineMode)
                        {
                            character.shieldValue += amount;
                            character.shieldValue = Mathf.Min(character.shieldValue, character.defMax);
                        }
                    }

                    character.PlayerEffect("LightBlue");
                    break;
                case Defined.ItemType.Bandage:

                    // This heal buff passes 1.0 as its third argument, where the buffs below pass
                    // the duration. A missing buff manager skips the buff, but the effect still
                    // plays.
                    Buff heal = new Buff(Defined.BuffType.Heal, amount, 1.0f, tDuration);

                    heal.icon = Sprite;

                    IBuffManager bm = character.GetBuffManager();
                    if (bm != null)
                    {
                        bm.AddBuff(heal);
                    }

                    character.PlayerEffect("LightGreen");
                    break;
                case Defined.ItemType.RepairKits:
                    if (character.avatarType == Defined.AvatarType.screwBrain)
                    {
                        var tempAvatar = DataCenter.Conf().GetAvatarData(3);
                        amount += amount * tempAvatar.value;
                    }

                    // amount here is a fraction of the weapon's maximum ammunition. For example,
                    // 0.5 with m_maxAmmunition 30 gives AddAmmunition(15), with the product
                    // truncated toward zero. With no melee weapon held, nothing happens, not even
                    // the effect.
                    if (character.m_weaponManager.CurrentMeleeWeapon != null)
                    {
                        character.m_weaponManager.CurrentMeleeWeapon.AddAmmunition((int)(character.m_weaponManager.CurrentMeleeWeapon.m_maxAmmunition * amount));
                        character.PlayerEffect("LightBlue");
                    }

                    break;
                case Defined.ItemType.Clip:
                    if (character.avatarType == Defined.AvatarType.screwBrain)
                    {
                        var tempAvatar = DataCenter.Conf().GetAvatarData(3);
                        amount += amount * tempAvatar.value;
                    }

                    // Works the same way as the repair kit but on the ranged slot: 0.25 of a
                    // 40-round maximum adds 10.
                    if (character.m_weaponManager.CurrentRangedWeapon != null)
                    {
                        character.m_weaponManager.CurrentRangedWeapon.AddAmmunition((int)(character.m_weaponManager.CurrentRangedWeapon.m_maxAmmunition * amount));
                        character.PlayerEffect("LightBlue");
                    }

                    break;
                case Defined.ItemType.Telescope:

                    // Only the local player gets the guard-range buff and effect; for any other
                    // character this case does nothing.
                    if (character.isLocalPlayer)
                    {
                        Buff telescope = new Buff(Defined.BuffType.GuardRange, amount, tDuration, tDuration);

                        telescope.icon = Sprite;

                        IBuffManager bm1 = character.GetBuffManager();
                        if (bm1 != null)
                        {
                            bm1.AddBuff(telescope);
                        }

                        character.PlayerEffect("LightWhite");
                    }

                    break;
                case Defined.ItemType.SpeedShoes:

                    // Speed is granted as a SlowDown buff with the amount negated, so amount 0.3
                    // becomes -0.3.
                    Buff speedShoes = new Buff(Defined.BuffType.SlowDown, amount * -1.0f, tDuration, tDuration);

                    speedShoes.icon = Sprite;

                    IBuffManager bm11 = character.GetBuffManager();
                    if (bm11 != null)
                    {
                        bm11.AddBuff(speedShoes);
                    }

                    character.PlayerEffect("LightYellow");
                    break;
                case Defined.ItemType.Excitant:

                    Buff excitant = new Buff(Defined.BuffType.MeleeDamage, amount, tDuration, tDuration);

                    excitant.icon = Sprite;

                    IBuffManager bm12 = character.GetBuffManager();
                    if (bm12 != null)
                    {
                        bm12.AddBuff(excitant);
                    }

                    character.PlayerEffect("LightYellow");
                    break;
                case Defined.ItemType.Cheat:

                    Buff cheat = new Buff(Defined.BuffType.Cheat, amount, tDuration, tDuration);

                    cheat.icon = Sprite;

                    IBuffManager bm13 = character.GetBuffManager();
                    if (bm13 != null)
                    {
                        bm13.AddBuff(cheat);
                    }

                    character.PlayerEffect("LightWhite");
                    break;
                case Defined.ItemType.Silencer:

                    Buff silencer = new Buff(Defined.BuffType.Silenser, amount, tDuration, tDuration);

                    silencer.icon = Sprite;

                    IBuffManager bm14 = character.GetBuffManager();
                    if (bm14 != null)
                    {
                        bm14.AddBuff(silencer);
                    }

                    character.PlayerEffect("LightWhite");
                    break;
                case Defined.ItemType.Dummy:
                    // Places the decoy two units ahead along the normalized facing. A character at
                    // the origin facing (3,0,4) gets a decoy at (1.2,0,1.6).
                    Vector3 dir = character.GetTransform().position + (character.FaceDirection.normalized) * 2;

                    // Cloning copies every component on the character. The DestroyImmediate calls
                    // below strip the parts the decoy must not keep, removing them at once before
                    // the decoy is configured further.
                    GameObject dummyObj = GameObject.Instantiate(character.GetGameObject());
                    dummyObj.name = "dummy";

                    if (character.isLocalPlayer)
                    {
                        //不会创建这个音效源
                        var listener = dummyObj.GetComponent<AudioListener>();
                        GameObject.DestroyImmediate(listener);
                    }

                    PlayerDummy dummy = new PlayerDummy();
                    dummy.Initialize(dummyObj);
                    dummy.GetTransform().position = dir;
                    // For this type, value is the decoy's damage and duration is its damage range,
                    // so duration is not a time here.
                    dummy.damage = value;
                    dummy.damageRange = duration;
                    dummy.name = character.name;
                    dummy.hpMax = character.hpMax;
                    dummy.hp = character.hp;
                    dummy.creater = character;
                    // The decoy's hit info starts as a copy of the character's. It then overrides
                    // isShoot, damage and itemType with the decoy's own values.
                    dummy.hitInfo = new HitInfo(character.GetHitInfo());
                    dummy.hitInfo.isShoot = true;
                    dummy.hitInfo.damage = value;
                    dummy.hitInfo.itemType = Defined.ItemType.Dummy;

                    DebugInfos di = dummyObj.GetComponent<DebugInfos>();
                    GameObject.DestroyImmediate(di);

                    FaceIndicate fi = dummyObj.GetComponentInChildren<FaceIndicate>();
                    GameObject.DestroyImmediate(fi);

                    var cheatImage = dummyObj.transform.Find("cheat").gameObject;
                    GameObject.DestroyImmediate(cheatImage);

                    var colorEffect = dummyObj.GetComponentInChildren<ColorEffect>();
                    GameObject.DestroyImmediate(colorEffect);

                    // The hp bar receives fractions: hp 60 of 120 gives 0.5. The shield value is
                    // divided as a float.
                    UIHpBarManager.Instance.CreateHpBarForDummy(dummy, (float)character.hp / character.hpMax, character.shieldValue / character.defMax, character.isLocalPlayer);

                    dummy.FaceDirection = character.FaceDirection;

                    // The angle from +X lies between 0 and 180 and ignores the sign of Z. Facing
                    // (-1,0,0) gives 180, so the skeleton flips. Facing (0,0,1) gives 90, which
                    // both flips it and, because z > 0, selects IdleBack.
                    float angle = Vector3.Angle(Vector3.right, dummy.FaceDirection);
                    bool flipX = (angle >= 90);

                    string striker = "Idle";
            
                    if (angle > 30 && angle < 150)
                    {
                        if (character.FaceDirection.z > 0)
                        {
                            striker = "IdleBack";
                        }
                    }

                    string weaponType = character.GetAnimWeaponTypeName();

                    DataConf.Conf_AnimationData animData = DataCenter.Conf().GetAnimationData(weaponType, striker);
                    string animName = animData.animName;
                    // When the configuration lists more than one variant of the animation, the
                    // first one is used by appending "01".
                    if (animData.count > 1)
                    {
                        animName += "01";
                    }
                    SkeletonAnimation skeleton = dummyObj.GetComponentInChildren<SkeletonAnimation>();
                    skeleton.state.SetAnimation(0, animName, true);
                    skeleton.skeleton.FlipX = flipX;
 
                    //换皮肤
                    DataConf.Conf_AvatarData avatarData = DataCenter.Conf().GetAvatarData((int)character.avatarType);
                    // Applies the skin of the character's avatar only when skinName is non-empty;
                    // otherwise the cloned skeleton keeps its current skin.
                    if (avatarData.skinName != string.Empty)
                    {
                        skeleton.Skeleton.SetSkin(avatarData.skinName);
                    }

                    Minimap.Instance.CreateDummyIndicate(dummy);

                    // Draws the character's current weapon sprite into the decoy's "weapon" slot.
                    if (character.m_weaponManager.CurrentUseWeapon != null)
                    {
                        skeleton.Skeleton.AttachUnitySprite("weapon", character.m_weaponManager.CurrentUseWeapon.Sprite, "Spine/Skeleton"); ;
                    }

                    // The LightWhite particle is re-parented to the decoy root before the Effects
                    // container is destroyed. Moving it first keeps it alive, because destroying
                    // Effects also destroys its children.
                    GameObject particle = dummyObj.transform.Find("Effects/LightWhite").gameObject;
                    particle.transform.SetParent(dummy.GetTransform());
                    particle.SetActive(true);
                    EffectBase eb = particle.GetComponent<EffectBase>();
                    eb.StartEmit();

                    GameObject deleteMe = dummyObj.transform.Find("Effects").gameObject;
                    GameObject.DestroyImmediate(deleteMe);

                    break;
            }
        }

        /// <summary>
        /// Clears isActive and destroys the minimap marker and the item object; Destroy defers
        /// removal to the end of the frame. It does not remove the item from GameItemManager, so
        /// the heal point trigger calls DeleteItem first.
        /// </summary>
        public void Dispose()
        {
            isActive = false;
            if (minimapIndicate.gameObject != null)
            {
                GameObject.Destroy(minimapIndicate.gameObject);
            }
            if (m_gameObject != null)
            {
                GameObject.Destroy(m_gameObject);
            }
        }
    }
}
