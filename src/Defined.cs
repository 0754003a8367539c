/*
 * Holds shared battle definitions as nested enums, constants and a few static arrays in one
 * partial class. The enums number animation directions, attacks, buffs, skills, weapons, items,
 * bullets, effects, dialogue lines and object kinds. Several enums give a second name to an
 * existing value; the aliased names are equal and cannot both appear as case labels in one switch.
 * String constants name AI states, character animations, resource folders, asset bundles, effects
 * and sounds; C# string comparison is case-sensitive, so each must match its target exactly. Two
 * arrays are indexed by enum values, which ties their order to that enum's order.
 */
using UnityEngine;

public partial class Defined {

    /// <summary>
    /// 动画方向
    /// </summary>
    public enum ANIM_DIR {
        /// <summary>
        /// RIGHT is 0 and the rest follow as 1 to 4; the four non-right directions match the Back,
        /// Back45, Front and Front45 suffixes of the ANIM_CH_ attack and aim names below.
        /// </summary>
        RIGHT = 0,
        BACK,
        BACK45,
        FRONT,
        FRONT45
    };
    /// <summary>
    /// 攻击类型
    /// </summary>
    public enum AttackType {
        /// <summary>
        /// Line, Homing and Sector follow as 1, 2 and 3. DoHit in SkeletonAnimationEvents searches
        /// a sector only for Sector and checks a single locked target's melee point for every other
        /// value.
        /// </summary>
        Melee = 0,  //碰撞检测攻击（近战攻击）
        Line,       //线性攻击（远程攻击　子弹）
        Homing,     //追踪攻击（追踪子弹）
        Sector      //扇形攻击（扇形范围伤害）
    };

    /// <summary>
    /// 势力（初始值必须为数业务逻辑中将会继续＋1以区分不同势力）
    /// </summary>
    public enum GroupType {
        /// <summary>
        /// Team2 is 2. No member is 0, so a default-initialised GroupType matches no team.
        /// </summary>
        Team1 = 1,
        Team2
    };

    /// <summary>
    /// 动画状态名字
    /// </summary>
    public const string AI_NAME_APPEAR = "Appear";
    /// <summary>
    /// Several AI state names share their text with animation names below: "Idle", "Attack", "Move"
    /// and "Death" (ANIM_CH_DIE). Any lookup by string alone cannot tell them apart.
    /// </summary>
    public const string AI_NAME_MOVE = "Move";
    public const string AI_NAME_IDLE = "Idle";
    public const string AI_NAME_ATTACK = "Attack";
    public const string AI_NAME_SHOOT = "Shoot";
    public const string AI_NAME_DEATH = "Death";
    public const string AI_NAME_CHASE = "Chase";
    public const string AI_NAME_MELEE = "Melee";
    public const string AI_NAME_HURT = "Hurt";
    public const string AI_NAME_RETURN = "Return";
    public const string AI_NAME_SKILLCHARGE = "SkillCharge";
    public const string AI_NAME_SKILLREADY = "SkillReady";
    public const string AI_NAME_SKILLRELEASE = "SkillRelease";
    public const string AI_NAME_SKILLEND = "SkillEnd";
    public const string AI_NAME_SQUAD_GUARD = "SquadGuard";
    public const string AI_NAME_SQUAD_RETURN = "SquadReturn";
    public const string AI_NAME_SQUAD_FORWARD = "SquadForward";
    public const string AI_NAME_REPEL = "Repel";

    public const string AI_NAME_FALLDOWN = "FallDown";
    public const string AI_NAME_LANDING = "Landing";
    public const string AI_NAME_UNCONTROLLABLE = "Uncontrollable";
    public const string AI_NAME_CASTING = "Casting";
    public const string AI_NAME_MOVINGATTACK = "MovingAttack";
    public const string AI_NAME_AIMING = "Aiming";
    public const string AI_NAME_USEITEM = "UseItem";

    /// <summary>
    /// 角色动画状态字符串值
    /// </summary>
    public const string ANIM_CH_IDLE = "Idle";
    public const string ANIM_CH_IDLE_BACK = "IdleBack";
    public const string ANIM_CH_ATTACK = "Attack";
    public const string ANIM_CH_ATTACK_BACK = "AttackBack";
    public const string ANIM_CH_ATTACK_BACK45 = "AttackBack45";
    public const string ANIM_CH_ATTACK_FRONT = "AttackFront";
    public const string ANIM_CH_ATTACK_FRONT45 = "AttackFront45";
    public const string ANIM_CH_AIM = "Aim";
    public const string ANIM_CH_AIM_BACK = "AimBack";
    public const string ANIM_CH_AIM_BACK45 = "AimBack45";
    public const string ANIM_CH_AIM_FRONT = "AimFront";
    public const string ANIM_CH_AIM_FRONT45 = "AimFront45";
    /// <summary>
    /// backmove, fly and sby are lower case and ANIM_CH_HIT is "Under_fire". Because the comparison
    /// is case-sensitive, these must keep this exact spelling.
    /// </summary>
    public const string ANIM_CH_BACKMOVE = "backmove";
    /// <summary>
    /// The constant is named DIE, but its text is "Death", the same as AI_NAME_DEATH.
    /// </summary>
    public const string ANIM_CH_DIE = "Death";
    public const string ANIM_CH_FLY = "fly";
    public const string ANIM_CH_HIT = "Under_fire";
    public const string ANIM_CH_MOVE = "Move";
    public const string ANIM_CH_MOVE_BACK = "MoveBack";
    public const string ANIM_CH_SBY = "sby";
    public const string ANIM_CH_CHARGE = "Charge";
    public const string ANIM_CH_SKILL = "Skill";
    public const string ANIM_CH_SKILL_BACK = "SkillBack";
    public const string ANIM_CH_JUMP = "Jump";
    public const string ANIM_CH_DOWN = "Down";
    public const string ANIM_CH_WIN = "Win";
    /// <summary>
    /// buff类型
    /// </summary>
    public enum BuffType {
        Heal = 0,       //恢复
        SlowDown,       //减速
        GuardRange,     //警戒范围提升
        MeleeDamage,    //近战伤害提升
        Cheat,          //隐身
        Silenser,       //静音模式提升
        /// <summary>
        /// PlayStep in SkeletonAnimationEvents adds a Visiable buff to a character that steps in
        /// water within hearing range of the local player.
        /// </summary>
        Visiable,       //显现隐藏
        Mark,           //标记
        RemoveAllDebuff,//清除所有debuff
        Cover,          //封印
        Obtuse,          //迟钝

        /// <summary>
        /// Obtuse is 10 by position. Stun is pinned to 12 and CantMove to 11, so declaration order
        /// differs from numeric order. The run continues from CantMove as Silence 13, Flame 14,
        /// Shield 15, Repel 16, SkillDisable 17 and ResMPSpeedUp 18.
        /// </summary>
        Stun = 12,

        CantMove = 11, //禁锢
        Silence = 13,  //沉默
        Flame,         //火焰
        Shield,        //盾牌
        Repel,         //击退
        SkillDisable,  //技能沉默
        ResMPSpeedUp,  //恢复MP加速
        /// <summary>
        /// BuffType.DingShiJian is 1001, far from the other buffs. SkillType.DingShiJian is 1008,
        /// so the two same-named members do not share a number.
        /// </summary>
        DingShiJian = 1001
    }

    /// <summary>
    /// //玩家头像类型
    /// </summary>
    public enum AvatarType {
        none = 0,
        redHat,
        jeans,
        screwBrain,
        whiteBeard,
        ironMask,
        /// <summary>
        /// batMan is 6, the same number DoHit passes to GetAvatarData when it adds a batMan
        /// player's fist bonus.
        /// </summary>
        batMan,
        skull,
        aviator,
        hood,
        bull,
    }


    public const int MAX_ENEMY_ONSCREEN = 100;
    public const int MAX_ENEMY_BUFFER_NUM = 100;
    public const int MAX_ENEMY_ONSCREEN_NORMAL = 0;
    public const int MAX_WAVE_ON_ENEMY_SPAWNPINT = 3;

    /// <summary>
    /// //技能范围指示线类型
    /// </summary>
    public enum LockTargetType {
        Rect,       //矩形范围
        /// <summary>
        /// Sector is 1. Rect and None are both 0, so a stored 0 cannot tell "rectangle" from
        /// "nothing locked".
        /// </summary>
        Sector,     //扇形范围
        None = Rect //nothing locked: the value a character's lockTargetType keeps until one is set
    };

    /// <summary>
    /// 物理攻击 法术攻击
    /// </summary>
    public enum Natrue {
        PHY,    //物理攻击
        Spell,  //法术攻击
        /// <summary>
        /// Melee is an alias of PHY, so both are 0 and Spell is 1.
        /// </summary>
        Melee = PHY
    };

    /// <summary>
    /// 元素
    /// </summary>
    public enum ElementsType {
        Fire,
        Water,
        Earth,
        Wind,
        Light,
        Dark,
        None
    };
    /// <summary>
    /// Entries line up with ElementsType by index: Fire 0 gives "Fire" and Dark 5 gives "Dark".
    /// None is 6 and has no entry, so indexing with it throws IndexOutOfRangeException.
    /// </summary>
    public static string[] ElementsName = { "Fire", "Water", "Earth", "Wind", "Light", "Dark" };

    public const float BombRange = 1.5f;
    public const float PickupFlagDistance = 2f;

    public enum PropType {
        Hp,
        Mp,
        ActiveSkillCD,
        HpBig,
        MpBig,
        Count
    };
    /// <summary>
    /// Entries line up with PropType Hp through MpBig (0 to 4). PropType.Count is 5, which equals
    /// this array's length, so Count works as a bound but not as an index.
    /// </summary>
    public static string[] PropAnimNames = { "bottle_tili", "bottle_moli", "bag_cd", "bag_tili", "bag_moli" };

    public enum MatchMode {
        /// <summary>
        /// Values run 0 to 5; adding one to the value gives the per-side count in the name, for
        /// example m3v3 is 2.
        /// </summary>
        m1v1,
        m2v2,
        m3v3,
        m4v4,
        m5v5,
        m6v6
    }

    /// <summary>
    /// 游戏方向
    /// </summary>
    public enum GameDirection
    {
        Left,
        Right,
        None
    };
    /// <summary>
    /// Custom Mode
    /// </summary>
    public enum GameMode {
        Random,
        Occupy,
        Flag,
        Survival,
        Freedom,
        /// <summary>
        /// Count is 5, the number of modes before it. Survival is 3, and it switches
        /// SkeletonAnimationEvents to its fist and melee-weapon hit path.
        /// </summary>
        Count
    };


    /// <summary>
    /// 技能类型
    /// </summary>
    public enum SkillType
    {
        Dash,
        Cleave,
        FireBall,
        Flame,
        HealSimple,
        HealLight,

        SummonTotem,
        ThrowAxe,
        Dash2,
        StrongBreathe,
        BianFuBiao,
        GouZhuaQiang,
        Qiangji,
        Shentou,
        ZhongLiJian,
        KuoSanShe,
        FeiDun,
        HuDun,
        ChongJiBo,
        LuoLei,
        Sangxin,
        Fuhua,
        Feidan,
        NengLiangMaiChong,
        ZhuQiang,
        DiLie,

        /// <summary>
        /// Dash through DiLie are 0 to 25. Roar restarts at 1000, equal to
        /// UNIQUE_SKILL_START_INDEX, so every member from Roar on is at or above that constant;
        /// ZhongLiBo is 1013 and None 1014.
        /// </summary>
        Roar = 1000,
        FireTornado,
        HealAll,
        ElementChain,
        LaserEye,
        SummonPlane,
        YuanHuSheJi,
        TiShu,
        DingShiJian,
        BiHu,
        ShanDianFengBao,

        HuanXiang,
        DaoDanHongZha,
        ZhongLiBo,
        None
    };

    /// <summary>
    /// //开火方式
    /// </summary>
    public enum WeaponOperationType {
        Melee,
        CommonFiring,
        Snipe,
        AreaFiring,
        SectorFiring,
        /// <summary>
        /// MeleeAttack is an alias of Melee, both 0.
        /// </summary>
        MeleeAttack = Melee
    };
    public enum WeaponType {
        /// <summary>
        /// WoodStick through GrenadeLauncher (0 to 9) share names with ItemType 100 plus the value.
        /// CanJiaoJi through EnergyAbsorption (10 to 17) share names with ItemType 190 plus the
        /// value. For example, Sniper is 8 here and 108 in ItemType, while CanJiaoJi is 10 here and
        /// 200 there.
        /// </summary>
        WoodStick,
        IronStick,
        Sword,
        RanSeQiang,
        Pistol,
        MicroSubmachineGun,
        AutomaticRifle,
        Shotgun,
        Sniper,
        GrenadeLauncher,
        CanJiaoJi,
        JinGuBang,
        GuangJian,
        MaoQiang,
        GangTieShouTao,
        HunDouLuo,
        NuNiaoPao,
        EnergyAbsorption
    };

    /// <summary>
    /// 目标类型
    /// </summary>
    public enum TargetType {
        /// <summary>
        /// Members start at Self = 0, so a zero TargetType is Self; None needs the explicit -1.
        /// </summary>
        Self,
        SelfArea,
        Opponent,
        RectBetweenSelfAndTarget,
        TargetArea,
        DrectionRect,
        DrectionSector,
        MateSingle,
        None = -1   //no skill aimed
    }

    public enum ItemType {
        BloodBag,
        Bandage,
        Armor,
        RepairKits,
        Clip,
        SpeedShoes,
        Excitant,
        Silencer,
        Telescope,
        Cheat,
        Dummy,
        Box,
        HealPoint,
        WoodStick = 100,
        IronStick,
        Sword,
        RanSeQiang,
        Pistol,
        MicroSubmachineGun,
        AutomaticRifle,
        Shotgun,
        Sniper,
        GrenadeLauncher,
        CanJiaoJi = 200,
        JinGuBang,
        GuangJian,
        MaoQiang,
        GangTieShouTao,
        HunDouLuo,
        NuNiaoPao,
        EnergyAbsorption,
        /// <summary>
        /// None is pinned to 208, one past EnergyAbsorption (207), so it sits right after the last
        /// weapon.
        /// </summary>
        None = 208,

        // Ranges the code tests: every weapon is at or above RangedWeaponStart; the melee weapons
        // are WoodStick..Sword and CanJiaoJi..GuangJian; Item3 is the first weapon, whose talk
        // lines (DialogType.Damage3 on) run parallel to the weapons; no item kind is an extra item
        // (NewbieItem..Skill_Attack).
        RangedWeaponStart = WoodStick,
        MeleeWeaponStart = WoodStick,
        MeleeWeaponEnd = Sword,
        DLCMeleeWeaponStart = CanJiaoJi,
        DLCMeleeWeaponEnd = GuangJian,
        /// <summary>
        /// With these values, the melee spans are 100 to 102 and 200 to 202. Pistol (104), for
        /// example, is at or above RangedWeaponStart and outside both spans.
        /// </summary>
        Item3 = WoodStick,
        NewbieItem = None,
        Skill_Attack = None
    }

    /// <summary>
    /// Arrow is 0 through Spear 9; None is -1 so that 0 stays a real bullet.
    /// </summary>
    public enum BulletType {
        None = -1,
        Arrow = 0,
        FireBall,
        Artillery,
        Stone,
        IceBall,
        MagicBall,
        Missile,
        DarkBall,
        Venom,
        Spear
    };

    public enum DialogType
    {
        GameStart,
        GameWin,
        GameFailed,
        ClipEmpty,
        MeleeBreaked,
        WeaponWoodStick,
        WeaponIronStick,
        WeaponSword,
        WeaponCrossbow,
        WeaponPistol,
        WeaponMicroSubmachineGun,
        WeaponAutomaticRifle,
        WeaponShotgun,
        WeaponSniper,
        WeaponGrenadeLauncher,
        WeaponEnergyAbsorption,
        PlayerCount8,
        PlayerCount3,
        /// <summary>
        /// Damage3 is 5, the value of WeaponWoodStick. For WoodStick through GrenadeLauncher, an
        /// item's line is Damage3 plus (item minus Item3). For example, Sniper 108 minus 100 is 8,
        /// and 5 plus 8 gives 13, WeaponSniper.
        /// </summary>
        Damage3 = WeaponWoodStick
    }

    public enum DialogFrameType
    {
        Normal,
        Whisper,
        Yesll,
        Lovely,
        Scare,
        Amazed
    };

    public enum PlayerType
    {
        MidageMan,
        MidageWoman,
        Youngman,
        YoungWoman
    }

    public enum ServerErrorType
    {
        /// <summary>
        /// Codes start at 100 and run to LoginOnAnotherDevice at 103, so 0 is none of them.
        /// </summary>
        Normal = 100,
        NoGold,
        NoChicken,
        LoginOnAnotherDevice
    }

    /// <summary>
    /// 游戏对象类型
    /// </summary>
    public enum OBJECT_TYPE {
        OBJECT_TYPE_PLAYER = 0,
        OBJECT_TYPE_ENEMY,
        OBJECT_TYPE_SQUADCONTROLLER,
        OBJECT_TYPE_BULLET,
        OBJECT_TYPE_ACTIVEOBJ,
        OBJECT_TYPE_PET,
        OBJECT_TYPE_ROPE,
        /// <summary>
        /// The distinct kinds run 0 to 6. HERO, LOCAL_PLAYER and DYNAMIC all equal
        /// OBJECT_TYPE_PLAYER (0), so the check against OBJECT_TYPE_PLAYER in DoHit matches any of
        /// these names.
        /// </summary>
        OBJECT_TYPE_HERO = OBJECT_TYPE_PLAYER,
        OBJECT_TYPE_LOCAL_PLAYER = OBJECT_TYPE_PLAYER,
        OBJECT_TYPE_DYNAMIC = OBJECT_TYPE_PLAYER
    };

    /// <summary>
    /// Other names of OBJECT_TYPE members that callers use.
    /// </summary>
    public static class ObjectType {
        /// <summary>
        /// These are const, so they can be used as case labels. All three equal OBJECT_TYPE_PLAYER.
        /// </summary>
        public const OBJECT_TYPE Character = OBJECT_TYPE.OBJECT_TYPE_PLAYER;
        public const OBJECT_TYPE PLAYER = OBJECT_TYPE.OBJECT_TYPE_PLAYER;
        public const OBJECT_TYPE Player = OBJECT_TYPE.OBJECT_TYPE_PLAYER;
    }

    /// <summary>
    /// The physics layers of the two sides (GameLayer.Player and GameLayer.Enemy).
    /// </summary>
    public enum ZoneLayerType {
        Com = GameLayer.Player,
        Sec = GameLayer.Enemy
    };
    public enum LAYER {
        /// <summary>
        /// LAYER.PLAYER holds the same number as ZoneLayerType.Com.
        /// </summary>
        PLAYER = GameLayer.Player
    };
    public static class LayerName {
        public const string Entity = "EnemyInputCollider";
    }

    /// <summary>
    /// 击退击飞特效类型
    /// </summary>
    public enum SPECIAL_HIT_TYPE
    {
        NONE = 0,
        STUN,           
        FROZEN,        
        FROZEN_NOVA,    
        CAMERA_QUAKE   
    };

    public enum EffectSourceType {
        Unity3d = 0,
        Spine,
        SPINE = Spine
    };
    /// <summary>
    /// SPINE is an alias of Spine (1). This constant equals Unity3d, which is 0.
    /// </summary>
    public const EffectSourceType EFFECT_SOURCE_TYPE_PARTCLE = EffectSourceType.Unity3d;

    public enum EFFECT_TYPE {
        NONE = -1,
        Hit01 = 0,
        H001_skill01 = 1,
        H002_atk_03 = 2,
        H002_Skill001_03 = 3,
        /// <summary>
        /// Members without a number continue from the one before: H003_atk_03 is 4, H004_skill03_02
        /// is 6, he_skill_03_03 is 14, ca_skill_03 to ca_skill_02_02 are 17 to 19, and lo_skill_02
        /// and lo_skill_03 are 30 and 31. No member has the numbers 8 to 12, 15 or 27.
        /// </summary>
        H003_atk_03,
        H004_hit = 5,
        H004_skill03_02,
        sm_skill_hit = 7,

        he_skill_03_02 = 13,
        he_skill_03_03,

        ca_skill_02 = 16,
        ca_skill_03,
        ca_skill_03_buff,
        ca_skill_02_02,

        th_atk_hit = 20,
        th_skill_02_hit = 21,
        th_skill_03_01 = 22,
        th_skill_03_02 = 23,
        th_skill_03_03 = 24,
        th_skill_03_hit = 25,
        th_skill_03_sd = 26,

        lo_atk_hit = 28,
        lo_skill_01 = 29,
        lo_skill_02,
        lo_skill_03,

        im_atk_hit = 32,
        im_skill_03_02 = 33,

        ma_atk_hit = 34,
        ma_skill_01_01 = 35,
        ma_skill_01_03 = 36,
        ma_skill_02 = 37,
        ma_skill_03 = 38,
        ma_skill_03_buff = 39,
        dts_boom = 40
    }



    public enum WS_EVENT
    {
        ws_selectHero = 0
    };
    

    public const float ECCENTRICITY = 0.5f;
    public const float CAMERA_INIT_ORTHOGRAPHICSIZE = 5f;
    /// <summary>
    /// These three are static fields rather than const, so they can be reassigned at run time and
    /// every later reader sees the change. The const values around them are fixed when compiled.
    /// </summary>
    public static float CAMERA_OFFSET_DIS = 25;
    public static float CAMERA_OFFSET_ANGLE = 43;
    public static float CAMERA_FOV = 25;
    public const float SECTOR_SEARCH_ANGLE = 90.0f;

    /// <summary>
    /// UNIQUE_SKILL_START_INDEX matches SkillType.Roar (1000). SUMMON_OBJ_START_INDEX has the same
    /// value 1000, and passive skills start at 2000.
    /// </summary>
    public const int UNIQUE_SKILL_START_INDEX = 1000;
    public const int PASSIVE_SKILL_START_INDEX = 2000;
    public const int SUMMON_OBJ_START_INDEX = 1000;

    public const float AREAWEAPON_ATTACK_DIS_MIN = 4f;
    public const float NORMAL_ANIM_MOVE_SPEED = 5f;

    /// <summary>
    /// Each folder path ends in "/", so a file name is appended directly. RES_ITEMS_WEAPONS_PATH
    /// below is built at compile time as "Items/Weapons/".
    /// </summary>
    public const string RES_MODEL_HEROES_PATH = "Models/Heroes/";
    public const string RES_MODEL_SLIMES_PATH = "Models/Slimes/";
    public const string RES_MODEL_MONSTERS_PATH = "Models/Monsters/";
    public const string RES_MODEL_OBJECTS_PATH = "Models/Objects/";
    public const string RES_MODEL_EFFECTS_PATH = "Models/Effects/";
    public const string RES_GAME_PATH = "Game/";
    public const string RES_SKILL_PATH = "Skill/";
    public const string RES_UI_PATH = "UI/";
    public const string RES_MODEL_TOWER_PATH = "Models/Tower/";
    public const string RES_MODEL_PROPS_PATH = "Models/Props/";
    public const string RES_EFFECTS_PATH = "SFX/";
    public const float MELEE_ANGLE = 60f;
    public const string RES_ITEMS = "Items/";
    public const string RES_ITEMS_WEAPONS_PATH = RES_ITEMS + "Weapons/";

    /// <summary>
    /// Asset bundle names are lower case with "/" separators and, unlike the RES_ folders, have no
    /// trailing slash.
    /// </summary>
    public const string AB_WEAPONICONS = "battle/ui/weaponicons";
    public const string AB_EMOJIS = "battle/ui/emojis";
    public const string AB_NORMAL = "battle/ui/normal";
    public const string AB_EFFECTS = "battle/effects";
    public const string AB_ITEMS = "battle/items";
    public const string AB_BUFFICONS = "battle/ui/bufficons";

    public const string EFFECT_NAME_INDICATE_RANGE = "IndicateRange";
    public const string EFFECT_NAME_INDICATE_ARROW = "IndicateArrow";
    public const string EFFECT_NAME_INDICATE_TARGET = "IndicateTarget";
    public const string EFFECT_NAME_HEAL = "Heal";
    public const string EFFECT_NAME_SKILL_CHARGE = "IndicateSkillCharge";
    public const string EFFECT_NAME_SKILL_RELEASE = "IndicateSkillRelease";
    /// <summary>
    /// STUN, CANTMOVE and SILENCE hold the same text as the BuffType names Stun, CantMove and
    /// Silence, so those buffs' ToString() values equal these strings.
    /// </summary>
    public const string EFFECT_NAME_STUN = "Stun";
    public const string EFFECT_NAME_CANTMOVE = "CantMove";
    public const string EFFECT_NAME_SILENCE = "Silence";       
    public const string EFFECT_NAME_SLOWLY = "Slowly";
    
    public const string EFFECT_NAME_SKILL01 = "Skill01";
    public const string EFFECT_NAME_SKILL02 = "Skill02";
    public const string EFFECT_NAME_SKILL03 = "Skill03";

    public const string EFFECT_NAME_LIGHT_GREEN = "LightGreen";
    public const string EFFECT_NAME_LIGHT_BLUE = "LightBlue";
    public const string EFFECT_NAME_LIGHT_YELLOW = "LightYellow";
    public const string EFFECT_NAME_LIGHT_WHITE = "LightWhite";

    /// <summary>
    /// PlayStep in SkeletonAnimationEvents picks one of step, stepGrass, stepSand, stepPoison and
    /// stepWater by testing grass, sand, trap and water in that order.
    /// </summary>
    public const string SOUND_STEPGRASS = "stepGrass";
    public const string SOUND_STEPSAND = "stepSand";
    public const string SOUND_STEPPOISON = "stepPoison";
    public const string SOUND_STEPWATER = "stepWater";
    public const string SOUND_STEP = "step";
    public const string SOUND_HURT = "hurt";
    public const string SOUND_ITEMLOSE = "itemLose";
    public const string SOUND_ITEMDROP = "itemDrop";
    public const string SOUND_ITEMPICKUP = "itemPickup";
    public const string SOUND_MELEEBROKEN = "meleeBroken";
    public const string SOUND_CLIPEMPTY = "clipEmpty";
    public const string SOUND_WEAPONPICKUP = "weaponPickup";
    public const string SOUND_ITEMUSE = "itemUse";
    public const string SOUND_RADIATION = "radiation";
    public const string SOUND_FIST = "fist";
    public const string SOUND_DRYFIRE = "dryFire";
    public const string SOUND_BGM = "bgm";
    public const string SOUND_WIN = "win";
    public const string SOUND_FAILED = "failed";
    public const string SOUND_ATTENTION = "attention";
    public const string SOUND_DANGER = "danger";
    public const string SOUND_TENSE = "tense";
    public const string SOUND_WARM = "warm";
    public const string SOUND_SPREAD = "spread";

    public enum SURVIVAL_EFFECT_TYPE {
        chi_hit,
        chi_xue01,
        chi_xue02,
        chi_qh_jiqiang,
        chi_qh_ju,
        chi_qh_ld,
        chi_qh_sd,
        chi_boom_liudan,
        chi_boom_kongtou,
        chi_guang_daoju,
        chi_bird_yan,
        chi_boom_bianbian,
        chi_boom_bird,
        chi_hit_pingdiguo,
        chi_qh_bird,
        chi_qh_dangong,
        chi_qh_gtx,
        chi_qh_mao,
        chi_qh_shuiqiang,
        chi_qh_xcq
    };

    /// <summary>
    /// OWN is 0 and ENEMY is 1, one below GroupType's Team1 and Team2, so numbers differ between
    /// the two enums.
    /// </summary>
    public enum GroupType2
	{
		OWN,
		ENEMY
	}
    
    public enum HurtType
    {
		/// <summary>
		/// Others is 0, so an unset HurtType reads as Others; CutDown is 6.
		/// </summary>
		Others = 0,
		Killed,
        Item,
		Bombing,
		Poison,
		Radiation,
		CutDown
    }

}
