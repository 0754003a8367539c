/*
 * Character is the shared runtime for heroes, pets and enemies. It ties a Spine skeleton, an AI
 * state machine, combat, target searches, survival-mode visibility and item slots to one game
 * object. Initialize(prefab) registers the named AI states, collects components and effect
 * controls, and builds the helper managers and the bullet pool, in that order. Update then counts
 * down invulnerability, refreshes the survival view list, handles death, advances the attack
 * cooldown, and eases the transform toward serverPosition. OnHit turns an incoming HitInfo into
 * damage through GetHitDamage and the shield, changes hp locally only in offline mode (otherwise
 * it sends a request), and reports the result back to the hit source. Target searches query
 * Physics.OverlapSphere or SphereCastAll using the layer masks from GetAllianLayerMask and
 * GetEnemyLayerMask.
 */
using UnityEngine;
using System.Collections.Generic;
using static DataConf;
using TALTATOR;
using Spine.Unity;
using System.Linq;
using System;

namespace TALTATOR
{
	public partial class Character : OMH2ActiveObject {

		/// <summary>
		/// Flat reduction for Melee-nature hits in GetHitDamage outside survival mode. The
		/// difference is clamped at zero before defFinal is applied.
		/// </summary>
		public float defPHY { get; set; }  //物防
		/// <summary>
		/// Flat reduction for Spell-nature hits in GetHitDamage, applied the same way defPHY is
		/// applied to melee.
		/// </summary>
		public float defSpell{ get; set; } //魔防
		/// <summary>
		/// Fraction of damage removed after the flat reductions. GetHitDamage caps it at 1, so 0.25
		/// keeps 75% of the damage and any value of 1 or more removes all of it.
		/// </summary>
		public float defFinal { get; set; } //最终伤害减免
		/// <summary>
		/// Absorbs damage in OnHit, only for hits counted as normal. It is lowered here only in
		/// offline mode. Online, it only drives the shield number shown on screen.
		/// </summary>
		public float shieldValue { get; set; }  //护盾值
		public float defMax { get; set; } //最大减免
		
		/// <summary>
		/// While positive, isGod is true and OnHit ignores damage. Update subtracts deltaTime each
		/// frame, so the value can end slightly below zero.
		/// </summary>
		public float m_godTime = 0f; 	//无敌时间
		public float m_unableRepelTime = 0f;//免疫击退时间
		public float silenserRate { get; set; }  //缴械技能比率
		public Defined.LockTargetType lockTargetType { get; set;}
		private bool m_bNegativeAffectEnable = true;  //负面效果开关
		public bool isServer { get; set;}

		private bool m_bStuck = false;	//硬控
		private bool m_bRage = false;	//狂暴
		private bool m_bFrozen = false;	//冰冻
		private bool m_bSilence = false;	//沉默
		private bool m_bFly = false;	//飞行状态
		protected SkeletonAnimation m_skeletonAnimation = null;

		private SkeletonAnimationHandle m_halfSkeletonAnimUp = null;
		private SkeletonAnimationHandle m_halfSkeletonAnimDown = null;

		/// <summary>
		/// Maps each child name under the prefab's Effects node to its EffectControl. The
		/// PlayerEffect and StopEffect methods fall back to effectPlayManager for names not found
		/// here. Dictionary.Add throws if two children share a name.
		/// </summary>
		private Dictionary<string,EffectControl> effectManager; //存放角色身上特效的集合
		public EffectPlayManager effectPlayManager;
		public AudioManager audioManager;

		public string uid { get; set;}

		private OMH2ActiveObject m_lockTarget = null; //锁定的目标(根据JOYSTICK确定)
		public OMH2ActiveObject lockedTarget 
		{ 
			get
			{
				return m_lockTarget;
			}
			set
			{
				m_lockTarget = value;
			}
		}

		private OMH2ActiveObject m_hatredTarget = null; //仇恨目标(根据OnHit自动获取)
		/// <summary>
		/// Set by OnHit to the first attacker whenever the getter reports no current hatred target.
		/// </summary>
		public OMH2ActiveObject hatredTarget 
		{ 
			get
			{
				// A dead or invisible target reads as null, but the field keeps it. The next OnHit
				// therefore replaces it with the new attacker.
				if(m_hatredTarget == null || ! m_hatredTarget.Alive() || !m_hatredTarget.isVisible)
				{
					return null;
				}
				return m_hatredTarget;
			}
			set
			{
				m_hatredTarget = value;
			}
		}
		
		private Transform m_boundPoint = null; //绑定对象

		//本次攻击的计时器
		private float m_attackTimer = 0;

		public float attackRange{ get; set;} //攻击范围

		public bool isServerPlayer = false;  //非本地玩家，而是服务器端的玩家
		/// <summary>
		/// When false, Update treats this as a remote character, checked against the broadcast
		/// distance from GameLogic.Instance.player. The item methods also skip their UI and pickup
		/// sounds.
		/// </summary>
		public bool isLocalPlayer = true;
		
		public bool shootAble { get; set; }  //允许发射子弹
		public float shootRange { get; set;} //发射子弹的射程
		public float shootRangeLimitMin { get; set;} //发射子弹的射程最小值->当目标距离小于这个数值时,丢弃掉目标
		public float lockTargetRange { get; set;} //锁定目标的距离
		public float guardRange { get; set;}	//警戒范围
		public float chaseRange { get; set;}	//追击范围
		public float returnMoveSpeed { get; set;}	//回归时移动速度
		public float animInterruptTime { get; set;}
		
		/// <summary>
		/// One counter is shared by every animation whose config count is above 1. It picks the
		/// numbered variant in AnimationPlay and wraps back to 0 at the config count.
		/// </summary>
		private int m_attckAnimIndex = 0; // 0 1 2 轮流取

		public GameObject hpBarAllian;
		public GameObject hpBarEnemy;
		public GameObject hpBar;
		public GameObject mpBar;

		private Rigidbody m_rigidbody;

		private float m_currentShowRange = 0.0f;
		
		/// <summary>
		/// The setter stores double the given value and uses it as the x and y scale of the debug
		/// range object, which must already exist. For example, setting 3 stores 6 and gives the
		/// scale (6,6,1). Reading the property returns the doubled value.
		/// </summary>
		public virtual float CurrentShowRange
		{
			get
			{
				return m_currentShowRange;
			}
			set
			{
				m_currentShowRange = value * 2;  //由于改了minmax.x - 0.5f的代码
				m_showDebugRangeGO.transform.localScale = new Vector3(m_currentShowRange,m_currentShowRange,1.0f);
			}
		}
		
		protected bool m_showDebugRange = true;
		protected GameObject m_showDebugRangeGO;
		protected SpriteRenderer m_showDebugRangeRender;
		/// <summary>
		/// Called from Update on every tick. This base body does nothing, so subclasses can draw
		/// their range indicator here.
		/// </summary>
		public virtual void ShowDebugIndicate()
		{

		}

		/// <summary>
		/// Keeps the given RGB but forces the alpha to 0.3 on the debug range sprite.
		/// </summary>
		public virtual void SetDebugRangeColor(Color color)
		{
			m_showDebugRangeRender.color = new Color(color.r, color.g, color.b, 0.3f);
		}

		public int roleIndex;

		/// <summary>
		/// Filled by CreateBuffer only when the role config names a bullet type. Otherwise it stays
		/// null and GetBulletFromBuffer returns null, so both EmitBullet overloads fire nothing.
		/// </summary>
		private OMH2ObjectBuffer m_bulletBuffer = null;

		private OMH2ObjectBuffer m_skillObjectBuffer = null;

		/// <summary>
		/// Raised with true from OnDeath, after the base death handling runs.
		/// </summary>
		public event OnBooleanEvent OnCharacterDeath = null;

		public GameObject skillObject = null;
		public Transform m_firePoint;
		public OMH2ActiveObject skillTarget;
		public float skillDistance;
		public bool skillAble;
		public bool skillLocked;
		public HeroSkillManager heroSkillManager = null;
		public bool inAttackState { get; set;}
		public bool skillAttack { get; set;}
		public bool skillHit{ get; set;}
		/// <summary>
		/// While skillAttack is set, a single hit whose damage exceeds this positive threshold
		/// switches to the default AI state. For example, with 50 a 60-damage hit breaks the skill,
		/// but a 50-damage hit does not.
		/// </summary>
		public float skillBreakNeedDamage { get; set;}
		public bool skillPlayEffect { get; set;}

		private Collider m_phyCollider;
		public float checkLandingDistance = 0.1f;
		
		public HitInfo skillHitInfo = null;
		
		public SkillIndicateManager skillIndicateManager = null;
		
		public Defined.GroupType groupType{get;set;}
		
		private Material [] m_material= null;
		/// <summary>
		/// Cleared by SkillStart and restored by SkillEnd, so it is false for the length of a
		/// skill.
		/// </summary>
		public bool needLerpingPos = true;
		
		private ColorEffect m_colorEffect;
		
		private IBuffManager m_buffmanager;

		public SyncPlayerSkill syncSkill = null;
		public SyncPlayerPosition syncPosition = null;
		/// <summary>
		/// While true, Update moves the transform toward serverPosition. It is cleared once the
		/// character is within tolerance or has been snapped there.
		/// </summary>
		public bool checkServerPosition = false;
		public float syncPositionRate = 8f;

		public bool aiControl = false;

		//影子
		public GameObject shadowModel;

		private float m_velocityY = 0f;

		/// <summary>
		/// Probe origins found by child name in Initialize(prefab). The four isXPointOnGround
		/// properties cast rays from these transforms.
		/// </summary>
		private Transform m_leftGoundPoint;
		private Transform m_rightGoundPoint;
		private Transform m_upGoundPoint;
		private Transform m_downGoundPoint;

		private CharacterMotion m_motion;
		private bool m_isInGrass;

		/// <summary>
		/// Holds the uids of other players this character can currently see. It is maintained by
		/// UpdateViewList and queried by IsTargetInViewList.
		/// </summary>
		private List<string> m_viewList;

		public bool isInTrap = false;
		public bool isInSand = false;
		public bool isInWater = false;
		/// <summary>
		/// Both ids use -1 to mean none. GetItem compares the local player's healPointId with a
		/// consumed heal point's Id to decide whether to hide the heal point slider.
		/// </summary>
		public int trapId = -1;
		public int healPointId = -1;

		public WeaponManager m_weaponManager;
		private Spine.Bone m_firePointBone;
		public DeadInfo deadInfo {get;set;}
		public GameItem[] currentItem;
		/// <summary>
		/// -1 means no slot is selected. UseItem resets it to -1 when the used slot was the
		/// selected one.
		/// </summary>
		public int currentSelectItem;
		public int currentItemPointerId;
		public bool visableOnMinimap;

		private bool m_isMelee = false;
		private bool m_isShoot = false;
		public float keepShootOnceTime = 0f;
		public float keepMeleeOnceTime = 0f;
		public bool isLockFaceDirection = false;
		private bool m_isShootOnce = false;
		private bool m_isMeleeOnce = false;
		private bool m_isAiming = false;

		public bool castingInterrupt = false;
		public float avatarShowArrowTimer = 0f;
		public float attackInMoveTime = 1f;
		public OMH2ActiveObject murderer;
		/// <summary>
		/// GetHitInfo scales outgoing damage by this factor whenever it differs from 1.
		/// </summary>
		private float m_meleeDamageMultiplier = 1f;
		/// <summary>
		/// Identifies the grass patch the character stands in. UpdateViewList hides a player in
		/// grass only from viewers whose grassID differs.
		/// </summary>
		public string grassID = "none";
		public string GetGrassID(){
			return grassID;
		}

		#region Character init
		/// <summary>
		/// Lighter setup path. It gathers effect controls, physics and colour components, then the
		/// effect anchors and the bullet pool. It creates no AI states, managers or weapon manager.
		/// Each child under Effects must carry an EffectControl here, because the component is
		/// stopped without a null check.
		/// </summary>
		public override void Initialize(GameObject prefab,string name)
		{
			base.Initialize(prefab,name);
			
			m_skeletonAnimation = m_gameObject.GetComponent<SkeletonAnimation>();

			effectManager = new Dictionary<string, EffectControl>();
			// Recreates the dictionary, so effects gathered by an earlier initialization are
			// dropped.
			Transform effects = GetTransform().Find("Effects");
			if(effects != null)
			{
				for(int i=0; i<effects.childCount; i++)
				{
					GameObject child = effects.GetChild(i).gameObject;
					EffectControl ec = child.GetComponent<EffectControl>();
					ec.StopEffect();
					effectManager.Add(child.name,ec);
				}
			}

			

			m_rigidbody = GetGameObject().GetComponent<Rigidbody>();

			m_phyCollider = GetGameObject().GetComponent<Collider>();

			m_colorEffect = m_gameObject.GetComponent<ColorEffect>();

			// A ColorEffect is added only when the object renders and has none. The back-reference
			// to this character is set only on the newly added component.
			if(m_colorEffect == null && m_gameObject.GetComponent<Renderer>() != null)
			{
				m_colorEffect = m_gameObject.AddComponent<ColorEffect>();
				m_colorEffect.character = this;
			}

			// Adds a fresh SkeletonAnimationEvents on each call whenever a skeleton exists,
			// pointing its handler back at this character.
			if(m_gameObject.GetComponent<SkeletonAnimation>() != null){
				SkeletonAnimationEvents sae = m_gameObject.AddComponent<SkeletonAnimationEvents>();
				sae.CharacterHandle = this;
			}


			// CreateCharacterAttribute runs first so the effect anchors exist before anything
			// plays effects. CreateBuffer needs GetConfigRoleData to resolve from objectType and
			// roleIndex.
			CreateCharacterAttribute();
			CreateBuffer();
		}
		
		/// <summary>
		/// Full setup used for playable characters. The steps run in order: register the AI states
		/// by name, set Idle as the default, wrap the skeleton into upper and lower halves, collect
		/// effects and components, create the skill, buff, effect, audio and weapon managers, then
		/// build the anchors and the bullet pool.
		/// </summary>
		public override void Initialize(GameObject prefab)
		{
			base.Initialize(prefab);

			#region state
			NetAIStateIdle idle = new NetAIStateIdle(this,"Idle");
			NetAIStateAttack attack = new NetAIStateAttack(this,"Attack");
			AIStateRepel repel = new AIStateRepel(this,"Repel");
			AIStateUncontrollable unc = new AIStateUncontrollable(this,"Uncontrollable");
			repel.enterOnly = true;
			NetAIStateDeath death = new NetAIStateDeath(this,"Death");
			death.enterOnly = true;
			AIStateSkillCharge skillCharge = new AIStateSkillCharge(this,"SkillCharge");
			AIStateSkillRelease skillRelease = new AIStateSkillRelease(this,"SkillRelease");
			skillRelease.enterOnly = true;
			AIStateSkillReady skillRead = new AIStateSkillReady(this,"SkillReady");
			AIStateSkillEnd skillEnd = new AIStateSkillEnd(this,"SkillEnd");
			NetAIStateFallDown fallDown = new NetAIStateFallDown(this,"FallDown");
			NetAIStateLanding landing = new NetAIStateLanding(this,"Landing");
			NetAIStateMovingAttack movingAttack = new NetAIStateMovingAttack(this,"MovingAttack");
			NetAIStateAiming aiming = new NetAIStateAiming(this,"Aiming");
			NetAIStateUseItem useItem = new NetAIStateUseItem(this,"UseItem");

			//正常
			AddAIState(idle.name,idle);
			// The state names are lookup keys. Update compares against "Death" and "Idle", and
			// other methods fetch "Repel", "SkillCharge" and "UseItem" by name, so renaming a
			// state breaks those lookups.
			AddAIState(attack.name,attack);
			AddAIState(repel.name,repel);
			AddAIState(unc.name,unc);

			//死亡
			AddAIState(death.name,death);

			//技能
			AddAIState(skillCharge.name,skillCharge);
			AddAIState(skillRelease.name,skillRelease);
			AddAIState(skillRead.name,skillRead);
			AddAIState(skillEnd.name,skillEnd);

			//飞行
			AddAIState(fallDown.name,fallDown);
			AddAIState(landing.name,landing);

			//攻击
			AddAIState(movingAttack.name,movingAttack);

			//瞄准
			AddAIState(aiming.name,aiming);

			//使用道具
			AddAIState(useItem.name,useItem);

			NetAIStateMove move = new NetAIStateMove(this,"Move");
			AddAIState(move.name,move);


			// GetDefaultAIState later returns this Idle state, which OnHit uses when a heavy hit
			// breaks a skill.
			SetDefaultAIState(idle);
			#endregion

			m_skeletonAnimation = m_gameObject.GetComponent<SkeletonAnimation>();
			if(m_skeletonAnimation != null){
				// Both handles wrap the same SkeletonAnimation and differ only in the index
				// passed, 1 for the upper field and 0 for the lower one.
				m_halfSkeletonAnimUp = new SkeletonAnimationHandle(this,m_skeletonAnimation,1);
				m_halfSkeletonAnimDown = new SkeletonAnimationHandle(this,m_skeletonAnimation,0);
				
				
				m_firePointBone = m_skeletonAnimation.skeleton.FindBone("firePoint");
			}
			



			effectManager = new Dictionary<string, EffectControl>();
			Transform effects = GetTransform().Find("Effects");
			if(effects != null)
			{
				for(int i=0; i<effects.childCount; i++)
				{
					GameObject child = effects.GetChild(i).gameObject;
					// Unlike the other Initialize overload, this one skips inactive children and
					// children without an EffectControl.
					if(! child.activeInHierarchy)
					{
						continue;
					}
					EffectControl ec = child.GetComponent<EffectControl>();
					if(ec == null)
					{
						continue;
					}
					ec.StopEffect();
					effectManager.Add(child.name,ec);
				}
			}


			m_rigidbody = GetGameObject().GetComponent<Rigidbody>();

			m_phyCollider = GetGameObject().GetComponent<Collider>();


			m_colorEffect = m_gameObject.GetComponent<ColorEffect>();
			
			if(m_colorEffect == null && m_gameObject.GetComponent<Renderer>() != null)
			{
				m_colorEffect = m_gameObject.AddComponent<ColorEffect>();
				m_colorEffect.character = this;
			}
			
			if(m_gameObject.GetComponent<SkeletonAnimation>() != null){
				SkeletonAnimationEvents sae = m_gameObject.AddComponent<SkeletonAnimationEvents>();
				sae.CharacterHandle = this;
			}

			// Either sync component is null when the prefab lacks it.
			syncSkill = GetGameObject().GetComponent<SyncPlayerSkill>();
			syncPosition = GetGameObject().GetComponent<SyncPlayerPosition>();


			skillIndicateManager = new SkillIndicateManager(this);
			heroSkillManager = new HeroSkillManager(this);
			m_motion = GetGameObject().GetComponent<CharacterMotion>();
			// Transform.Find returns null for a missing child, and the ground probe properties
			// read these transforms directly.
			m_leftGoundPoint = GetTransform().Find("leftGroundPoint");
			m_rightGoundPoint = GetTransform().Find("rightGroundPoint");
			m_upGoundPoint = GetTransform().Find("upGroundPoint");
			m_downGoundPoint = GetTransform().Find("downGroundPoint");

			Transform shadow = GetTransform().Find("Shadow");
			if(shadow != null)
			{
				shadowModel = shadow.gameObject;
			}

			m_buffmanager = new BuffManager(this);

			effectPlayManager = new EffectPlayManager(this);
			audioManager = new AudioManager(GetGameObject());
			// The view list and two item slots exist only in survival mode. Item calls need that
			// mode; the weapon manager (fists when it holds no weapon) serves every mode's states.
			m_weaponManager = new WeaponManager(this);
			// The game mode is read once here. A character initialized outside survival mode never
			// gets a view list or item slots.
			if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
			{
				m_viewList = new List<string>();
				currentItem = new GameItem[2];
				currentSelectItem = -1;
			}

			CreateCharacterAttribute();
			CreateBuffer();
			silenserRate = 1f;
			deadInfo = new DeadInfo();
		}
		
		//设置游戏配置数据
		public virtual void SetGameData(DataConf.Conf_RoleData data)
		{
			// Stores the role's hit effect type and preloads a buffer for it, so OnHit's
			// PlayEffectFromBuffer draws from pooled effects.
			hitInfo.hitEffectType = data.hitEffectType;
			BattleBufferManager.Instance.CreateEffectBufferByIndex(hitInfo.hitEffectType, -1, -1);
		}
		
		/// <summary>
		/// Ensures four effect anchors exist, adding empty child objects at fixed local offsets
		/// when the prefab lacks them. FirePoint is only looked up and never created, so
		/// m_firePoint stays null without that child.
		/// </summary>
		protected virtual void CreateCharacterAttribute()
		{


			effectPoint = GetTransform().Find("EffectPointCenter");
			if(effectPoint == null)
			{
				GameObject effectPointGO = new GameObject();
				effectPointGO.name = "EffectPointCenter";
				effectPointGO.transform.SetParent(GetTransform());
				// Offsets are relative to the character: centre 0.8 up, front 0.8 up and 0.5
				// forward, ground at the origin, and head 2.1 up and 0.5 forward.
				effectPointGO.transform.localPosition = new Vector3(0, 0.8f, 0);
				effectPoint = effectPointGO.transform;
			}
			
			effectPointFoward = GetTransform().Find("EffectPointFront");
			if(effectPointFoward == null)
			{
				GameObject effectPointFowardGo = new GameObject();
				effectPointFowardGo.name = "EffectPointFront";
				effectPointFowardGo.transform.SetParent(GetTransform());
				effectPointFowardGo.transform.localPosition = new Vector3(0, 0.8f, 0.5f);
				effectPointFoward = effectPointFowardGo.transform;
			}
			
			effectPointGround = GetTransform().Find("EffectPointGround");
			if(effectPointGround == null)
			{
				GameObject effectPointGroundGo = new GameObject();
				effectPointGroundGo.name = "EffectPointGround";
				effectPointGroundGo.transform.SetParent(GetTransform());
				effectPointGroundGo.transform.localPosition = Vector3.zero;
				effectPointGround = effectPointGroundGo.transform;
			}
			effectPointUpHead = GetTransform().Find("EffectPointUpHead");
			if(effectPointUpHead == null)
			{
				GameObject effectPointUpGo = new GameObject();
				effectPointUpGo.name = "EffectPointUpHead";
				effectPointUpGo.transform.SetParent(GetTransform());
				effectPointUpGo.transform.localPosition = new Vector3(0, 2.1f, 0.5f);
				effectPointUpHead = effectPointUpGo.transform;
			}
			m_firePoint = GetTransform().Find("FirePoint");
		}
		#endregion
		/// <summary>
		/// The AI state is captured before base.Update, so the death check below uses the state
		/// this tick started in.
		/// </summary>
		public override void Update (float deltaTime)
		{	
			if(m_godTime > 0)
			{
				m_godTime -= deltaTime;
			}

			AIState aiState = GetCurrentAIState();
			
			// The view list is refreshed before the death check, so dead characters keep updating
			// it in survival mode.
			base.Update(deltaTime);
			if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
			{
				UpdateViewList();
			}

			ShowDebugIndicate();

			// OnDeath fires only once, on the first tick the state is not already "Death". The
			// early return skips the cooldown, skills, weapons and position sync for dead
			// characters.
			if(!Alive())
			{
				if(aiState.name != "Death")
				{
					OnDeath();
				}
				return;
			}

			// The timer stops growing once it reaches hitInfo.frequency. attackPermit then holds
			// true until doAttack resets it to 0. For example, a frequency of 0.5 needs about 30
			// ticks at 60 fps.
			if(m_attackTimer < hitInfo.frequency)
			{
				m_attackTimer += deltaTime;
			}
			if(isLocalPlayer && heroSkillManager != null)
			{
				heroSkillManager.UpdateCondition(deltaTime);
			}
			
			if(m_weaponManager != null)
			{
				m_weaponManager.OnUpdate(deltaTime);
			}

			// A remote character that is not idle and is at least broadcastLimitDistanceIngame
			// from the local player is stopped, snapped to serverPosition and forced to Idle. The
			// comparison is squared, so a limit of 20 triggers at 400.
			if(! isLocalPlayer)
			{
				float moveBroadSquare = (GetTransform().position - GameLogic.Instance.player.GetTransform().position).sqrMagnitude;
				if(moveBroadSquare >= DataCenter.State().broadcastLimitDistanceIngame * DataCenter.State().broadcastLimitDistanceIngame && aiState.name!= "Idle")
				{
					isMove = false;
					isFire = false;
					isAiming = false;
					GetTransform().position = serverPosition;
					checkServerPosition = false;
					SwitchFSM(GetAIState("Idle"));
				}
			}
			// Drift tolerance is 3 units while moving and 1 when only firing or aiming. When none
			// of these flags are set, nothing happens and the flag stays set. Beyond tolerance the
			// character snaps if the path is blocked or the gap exceeds 10 units (100 squared);
			// otherwise it steps at MoveSpeed. For example, moving and 2 units off clears the
			// flag.
			if(checkServerPosition)
			{
				Vector3 vect = serverPosition - GetTransform().position;
				float m = vect.sqrMagnitude;
				
				float distance = 1f;
				if(isMove || isFire || isAiming)
				{
					distance = 3f;
					if(!isMove)
					{
						distance = 1f;
					}
					if(m > distance * distance)
					{
						//移动被障碍挡住，直接瞬移
						if(IsMoveBlocked(GetTransform().position, serverPosition) || m > 10 * 10)
						{
							GetTransform().position = serverPosition;
							checkServerPosition = false;
							
						}
						else
						{
							GetTransform().Translate(vect.normalized * MoveSpeed * Time.deltaTime);
						}
						
					}
					else
					{
						checkServerPosition = false;
					}
				}
			}
			
		}
		private void UpdateSplash(){

		}
		/// <summary>
		/// Tints the whole Spine skeleton. This needs m_skeletonAnimation, so it fails on objects
		/// without one.
		/// </summary>
		public void SetModelColor(Color color)
		{
			m_skeletonAnimation.skeleton.SetColor(color);
		}
		
		public Color GetModelColor()
		{
			return m_skeletonAnimation.skeleton.GetColor();

		}
		
		public virtual void SetMove(bool move,Vector3 moveDirection)
		{
			isMove = move;
			
			MoveDirection = moveDirection;
		}
		
		public virtual void SetFire(bool fire)
		{
			isFire = fire;
		}

		/// <summary>
		/// Unlike the bool overload, this sets speed and direction but leaves isMove unchanged.
		/// </summary>
		public void SetMove(float speed, Vector3 moveDirection)
		{
			MoveSpeed = speed;
			MoveDirection = moveDirection;
		}
		
		#region OnVisible
		/// <summary>
		/// The shadow follows the visible argument, not modelVisible.
		/// </summary>
		public override void SetVisible(bool visible,bool modelVisible = true)
		{
			base.SetVisible(visible,modelVisible);
			
			if(shadowModel != null)
			{
				shadowModel.SetActive(visible);
			}
		}
		#endregion

		/// <summary>
		/// Overwrites any remaining invulnerability rather than adding to it. Passing 0 ends it at
		/// once.
		/// </summary>
		public virtual void SetGodTime(float time)
		{
			m_godTime = time;
		}

		//硬控
		public bool isStuck
		{
			get
			{ 
				return m_bStuck;
			}
			set
			{
				// Becoming stuck also releases a held move. Clearing the flag does not restore it,
				// so input must set isMove again.
				m_bStuck = value;
				//如果按钮按下状态，取消
				if(m_bStuck && isMove)
				{
					isMove = false;
				}
			}
		}
		//狂暴
		public bool isRage
		{
			get
			{ 
				return m_bRage;
			}
			set
			{
				m_bRage = value;
			}
		}
		//冰冻
		public bool isFrozen
		{
			get
			{ 
				return m_bFrozen;
			}
			set
			{
				// Freezing releases a held move the same way isStuck does, and unfreezing does not
				// restore it.
				m_bFrozen = value;
				//如果按钮按下状态，取消
				if(m_bFrozen && isMove)
				{
					isMove = false;
				}
			}
		}
		//沉默
		public bool isSilence
		{
			get
			{ 
				return m_bSilence;
			}
			set
			{
				m_bSilence = value;
			}
		}

		/// <summary>
		/// Only stuck and frozen block movement. Rage and silence have no effect on this check.
		/// </summary>
		public virtual bool MoveAble
		{
			get
			{
				return !isStuck && !isFrozen;
			}
		}
		public virtual bool NegativeAffectEnable
		{
			get
			{
				return m_bNegativeAffectEnable;
			}
			set
			{
				m_bNegativeAffectEnable = value;
			}
		}

		public virtual Vector3 ReturnPosition
		{
			get
			{
				return m_returnPosition;
			}
			set
			{
				m_returnPosition = value;
			}
		}
		/// <summary>
		/// The setter writes the skeleton's flip, while the getter returns the base class value.
		/// </summary>
		public override bool FlipX
		{
			get
			{
				return base.FlipX;
			}
			set
			{
 				m_skeletonAnimation.skeleton.FlipX = value;
			}
		}
		public virtual bool isFly
		{
			get
			{
				return m_bFly;
			}
			set
			{
				m_bFly = value;
			}
		}

		/// <summary>
		/// The getter is true if the base flag or any of the four weapon flags is set. Setting
		/// false clears all five flags, but setting true sets only the base flag.
		/// </summary>
		public override bool isFire
		{
			get
			{
				return base.isFire || isMelee || isShoot || isShootOnce || isMeleeOnce;
			}
			set
			{
				base.isFire = value;
				if(!base.isFire)
				{
					isMelee = false;
					isShoot = false;
					isShootOnce = false;
					isMeleeOnce = false;
				}
			}
		}

		public float MeleeDamageMultiplier {
			get {
				
				return m_meleeDamageMultiplier;
			}
			set {
				m_meleeDamageMultiplier = value;
			}
		}

		#region data
		/// <summary>
		/// Heroes and pets read hero config, and enemies read enemy config, both by roleIndex. Any
		/// other type returns null, which makes CreateBuffer skip the bullet pool.
		/// </summary>
		public virtual DataConf.Conf_RoleData GetConfigRoleData()
		{
			if(objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO || 
			   objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PET)
			{
				return DataCenter.Conf().GetConfHeroData(roleIndex);
			}
			if(objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
			{
				return DataCenter.Conf().GetConfEnemyData(roleIndex);
			}
			return null;
		}
		#endregion
		#region Motion Control
		public Rigidbody GetRigidbody()
		{
			return m_rigidbody;
		}
		
		public Transform BoundPoint
		{
			get{
				return m_boundPoint;
			}
			set{
				m_boundPoint = value;
			}
		}
		
		/// <summary>
		/// True once m_attackTimer has reached hitInfo.frequency. Callers pair this with doAttack
		/// to restart the cooldown.
		/// </summary>
		public bool attackPermit()
		{
			return m_attackTimer >= hitInfo.frequency;
		}
		
		public void  doAttack()
		{
			m_attackTimer = 0;
		}
		#endregion
		
		public IBuffManager GetBuffManager()
		{
			return m_buffmanager;
		}
		

		#region Layer
		public int GetAllianLayerMask ()
		{
			// A character's allies are on its own layer. Any other layer gets mask 0 and finds
			// nothing.
			if(Layer == GameLayer.Player)
			{
				return GameLayer.BitPlayer;
			}
			else if(Layer == GameLayer.Enemy)
			{
				return GameLayer.BitEnemy;
			}
			return 0;
		}
		
		public int GetEnemyLayerMask ()
		{
			// In survival mode enemies are always on the player layer, whatever this character's
			// layer is.
			if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
			{
				return GameLayer.BitPlayer;
			}
			if(Layer == GameLayer.Player)
			{
				return GameLayer.BitEnemy;
			}
			else if(Layer == GameLayer.Enemy)
			{
				return GameLayer.BitPlayer;
			}
			return 0;
		}
		#endregion
		public CharacterMotion Motion
		{
			get
			{
				return m_motion;
			}
		}
		public float VelocityY
		{
			get
			{
				return m_velocityY;
			}
			set
			{
				m_velocityY = value;
			}
		}
		public bool isInGrass
		{
			get
			{
				return m_isInGrass;
			}
			set
			{
				m_isInGrass = value;
			}
		}
		#region Weapon
		public bool isMelee{
			get{
				return m_isMelee;
			}
			set{
				m_isMelee = value;
			}
		}
		public bool isShoot{
			get{
				return m_isShoot;
			}
			set{
				m_isShoot = value;
			}
		}
		
		public bool isShootOnce {
			get {
				return m_isShootOnce;
			}
			set {
				m_isShootOnce = value;
			}
		}
		public bool isMeleeOnce {
			get {
				return m_isMeleeOnce;
			}
			set {
				m_isMeleeOnce = value;
			}
		}

		public bool isAiming {
			get{
				return m_isAiming;
			}
			set{
				m_isAiming = value;
			}
		}
		#endregion

		#region viewList
		/// <summary>
		/// Keeps uids unique. This needs m_viewList, which exists only for survival-mode
		/// characters.
		/// </summary>
		public void AddToViewList(string uid)
		{
			if(! m_viewList.Contains(uid))
			{
				m_viewList.Add(uid);
			}
		}
		
		public void RemoveFromViewList(string uid)
		{
			if(m_viewList.Contains(uid))
			{
				m_viewList.Remove(uid);
			}
		}
		
		/// <summary>
		/// For each other player there are three outcomes. The player is hidden and removed, seen
		/// and added, or left in the list only while outside range with the Visiable buff. Target
		/// arrows and minimap flags change only when this is the local player and the other is a
		/// hero.
		/// </summary>
		private void UpdateViewList()
		{
			foreach(Character eachPlayer in GameLogic.Instance.allPlayer.Values)
			{	
				if(this == eachPlayer)
				{
					continue;
					
				}

				Player eachP = eachPlayer as Player;

				// A player is hidden when standing in a different grass patch without the Visiable
				// buff, or when holding the Cheat buff, or while invulnerable. Two players both in
				// patch "g1" see each other.
				if((grassID != eachPlayer.grassID && eachPlayer.isInGrass && ! eachPlayer.GetBuffManager().HasBuff(Defined.BuffType.Visiable)) ||
				   (eachPlayer.GetBuffManager().HasBuff(Defined.BuffType.Cheat) || eachPlayer.isGod))
				{
					if(this == GameLogic.Instance.player && eachPlayer.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO)
					{
						eachP.targetArrow.SetActive(false);
						if( ! eachPlayer.GetBuffManager().HasBuff(Defined.BuffType.Mark))
						{
							eachP.visableOnMinimap = false;
						}
						
					}
					RemoveFromViewList(eachPlayer.uid);
					continue;
				}

				float m = (eachPlayer.GetTransform().position - GetTransform().position).sqrMagnitude;
				// Compared squared, so a guardRange of 6 admits squared distances up to 36. A Mark
				// buff adds the player regardless of distance.
				if(m <= guardRange * guardRange || eachPlayer.GetBuffManager().HasBuff(Defined.BuffType.Mark))
				{
					if(this == GameLogic.Instance.player && eachPlayer.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO)
					{
						eachP.visableOnMinimap = true;
					}
					AddToViewList(eachPlayer.uid);
				}
				else
				{
					// Out of range but Visiable: the arrow is shown, and the minimap only for the
					// jeans avatar. The list entry is neither added nor removed.
					if(eachPlayer.GetBuffManager().HasBuff(Defined.BuffType.Visiable))
					{
						if(this == GameLogic.Instance.player && eachPlayer.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO)
						{
							eachP.targetArrow.SetActive(true);
							if(GameLogic.Instance.player.avatarType == Defined.AvatarType.jeans)
							{
								eachP.visableOnMinimap = true;
							}
						}
					}
					else
					{
						if(this == GameLogic.Instance.player && eachPlayer.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO)
						{
							eachP.targetArrow.SetActive(false);
							eachP.visableOnMinimap = false;
						}
					
						RemoveFromViewList(eachPlayer.uid);
					}
				
				}
			}
		}
		
		public bool IsTargetInViewList(string targetUid)
		{
			return m_viewList.Contains(targetUid);
		}
		#endregion

		public Vector3 GetFirePointFromBone()
		{
			return GetFirePoint();
		}
		
		/// <summary>
		/// With a weapon, this returns the centre anchor pushed along the facing by the weapon's
		/// m_muzzleRange. Otherwise it returns the transform position. This needs m_weaponManager,
		/// which only Initialize(prefab) creates. GetFirePointFromBone returns this same value
		/// without reading the bone.
		/// </summary>
		public Vector3 GetFirePoint()
		{
			Vector3 firePosition = Vector3.zero;
			if(m_weaponManager.CurrentUseWeapon != null)
			{
				firePosition = effectPoint.position + FaceDirection.normalized * m_weaponManager.CurrentUseWeapon.m_muzzleRange;
			}
			else
			{
				firePosition = GetTransform().position;
			}
			return firePosition;
		}
		#region Animation
		/// <summary>
		/// Vector3.Angle from +X gives 0 to 180 degrees, and FlipX mirrors angles of 90 or more.
		/// Under 22.5 is RIGHT, 67.5 to 112.5 is BACK or FRONT, and the two bands between are the
		/// 45-degree variants, with z above zero choosing back. For example, (-1,0,-1) gives 135,
		/// so FRONT45 flipped. Angles of 157.5 or more stay RIGHT, flipped.
		/// </summary>
		public Defined.ANIM_DIR GetAnimDir()
		{
			
			Defined.ANIM_DIR animDir = Defined.ANIM_DIR.RIGHT;
			float angleY = Vector3.Angle(Vector3.right,FaceDirection);
			FlipX = (angleY >= 90);
			if (angleY >= 0f && angleY < 22.5f) {
				animDir = Defined.ANIM_DIR.RIGHT;  //runright
			} else if (angleY >= 22.5f && angleY < 67.5f || angleY >= 112.5f && angleY < 157.5f) {
				if (FaceDirection.z > 0) {
					animDir = Defined.ANIM_DIR.BACK45; //runback45
				} else {
					animDir = Defined.ANIM_DIR.FRONT45; //runfront45
				}
			} else if (angleY >= 67.5f && angleY < 112.5f) {
				if (FaceDirection.z > 0) {
					animDir = Defined.ANIM_DIR.BACK; //runback
				} else {
					animDir = Defined.ANIM_DIR.FRONT; //runfront
				}
			}
			return animDir;
			
		}
		
		/// <summary>
		/// Also updates FlipX as a side effect. Returns true only for angles strictly between 45
		/// and 135 with a positive z.
		/// </summary>
		public bool isAnimBack()
		{
			
			float angleY = Vector3.Angle(Vector3.right,FaceDirection);
			FlipX = (angleY >= 90);
			bool ret = false;
			
			//TOP或者BOTTOM
			if(angleY > 45f && angleY < 135f)
			{
				if (FaceDirection.z > 0) {
					ret = true;  //backwik
				} else {
					ret = false; //fronwik
				}
			}
			return ret;
			
		}
		#endregion
		public ColorEffect GetColorEffect()
		{
			return m_colorEffect;
		}
		#region state
		public virtual bool isGod
		{
			get
			{
				return m_godTime > 0;
			}
		}
		
		/// <summary>
		/// All four probes need the ground point transforms from Initialize(prefab) and run one
		/// raycast per read.
		/// </summary>
		public bool isLeftPointOnGround
		{
			get
			{
				// The ground probe casts 0.7 down on the scene layer only.
				return Physics.Raycast(m_leftGoundPoint.position, Vector3.down, 0.7f, GameLayer.BitScene);
			}
		}
		
		public bool isRightPointOnGround
		{
			get
			{
				return Physics.Raycast(m_rightGoundPoint.position, Vector3.down,0.7f, GameLayer.BitScene);
			}
		}
		
		public bool isUpPointOnGround
		{
			get
			{
				return Physics.Raycast(m_upGoundPoint.position, Vector3.down, 0.7f, GameLayer.BitScene);
			}
		}
		
		public bool isDownPointOnGround
		{
			get
			{
				return Physics.Raycast(m_downGoundPoint.position, Vector3.down, 0.7f, GameLayer.BitScene);
			}
		}
		#endregion
		#region Unusual Status
		/// <summary>
		/// A dead target returns an empty result without notifying the source. After damage, the
		/// shield and hp are handled, a hatred target is set, and then either the death handling or
		/// the repel and buffs run. Finally the source receives the result through HitResult.
		/// </summary>
		public override HitResultInfo OnHit(HitInfo hitInfo)
		{
			HitResultInfo result = new HitResultInfo();
			
			if(! Alive())
			{
				return result;
			}
			
			// An invulnerable target still notifies the source, but with an empty result.
			if(m_godTime > 0)
			{
				if(hitInfo.source != null)
				{
					hitInfo.source.HitResult(result);
				}
				return result;
			}
			
			bool isCrit = false;
			result = GetHitDamage(hitInfo);

			// The blood effect points toward the attacker, or along +Z when the hit has no source.
			Vector3 bloodDir = Vector3.forward;
			
			if(hitInfo.source != null)
			{
				bloodDir = hitInfo.source.GetTransform().position - GetTransform().position;
			}
			
			BattleBufferManager.Instance.PlayEffectFromBuffer(hitInfo.hitEffectType,effectPoint.position,bloodDir,0f,null,true);
			
			if(result.damage > 0)
			{
				bool isNormal = true;
				// In survival mode only shots count as normal. Other hits skip the shield and are
				// reported to the server with isNormal false.
				if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
				{
					isNormal = hitInfo.isShoot;
				}
				if(shieldValue > 0 && isNormal)
				{
					
					// The number shown is shield minus damage when the shield is larger, and the
					// whole shield otherwise. Shield 30 against 10 damage shows 20, and shield 5
					// against 10 shows 5.
					float shieldConsumeValue = shieldValue > result.damage ? shieldValue - result.damage : shieldValue;
					EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Shield,shieldConsumeValue,effectPointUpHead.position);
					// Offline, the shield soaks the damage and the excess carries over. Shield 5
					// against 12 damage leaves the shield at -7 and the damage at 7.
					if(Util.s_offlineMode)
					{	
						shieldValue -= result.damage;
						if(shieldValue < 0)
						{
							result.damage = shieldValue * -1;
						}
						else
						{
							result.damage = 0;
						}
					}
				}
				if(result.damage > 0)
				{
					// Offline, hp drops by the damage truncated to an integer. Online, a Hit
					// request is sent only when hitInfo.isServer is set; otherwise no hp change
					// happens here.
					if(Util.s_offlineMode)
					{
						if(isCrit)
						{
							//数值特效
							EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Crit,result.damage,effectPointUpHead.position);
						}
						else
						{
							//数值特效
							EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Damge,result.damage,effectPointUpHead.position);
						}
						
						hp -= (int)result.damage;
					}
					else if(hitInfo.isServer)
					{
						wsProtocalManager.Instance.SendRequest(Command.Type.Hit, new object[] { uid, hitInfo.itemType, (int)result.damage, isNormal});
					}
				}
				
				// The hurt sound uses the damage before the shield, so it also plays when the
				// shield absorbed everything.
				audioManager.PlayAudio("hurt");
			}
			
			// Goes through the getter, so a dead or invisible previous target is replaced as well.
			if(hatredTarget == null && hitInfo.source != null)
			{
				hatredTarget = hitInfo.source;
			}
			
			if(! Alive())
			{
				// Offline, a killed character is refilled to hpMax at once.
				if(Util.s_offlineMode)
				{
					hp = hpMax;
				}
				
				if(hitInfo.source != null)
				{
					// Speech bubbles exist only in Survival (Player.Initialize makes them there).
					if(hitInfo.itemType >= Defined.ItemType.Item3 && hitInfo.source.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO && ((Player)hitInfo.source).dialogManager != null)
					{
						Player eachP = hitInfo.source as Player;
						// Maps item types onto dialog types by offset. Item3 gives Damage3, and
						// each later item type gives the next dialog type.
						eachP.dialogManager.SetDialogEnable((Defined.DialogType)((int)Defined.DialogType.Damage3 + (hitInfo.itemType - Defined.ItemType.Item3)));
					}
				}
			}
			else
			{
				#region 击退
				// Bosses ignore repel distance entirely.
				bool bossState = false;
				if(objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
				{
					Enemy eachEnemy = this as Enemy;
					bossState = eachEnemy.isBoss;
				}
				
				if(hitInfo.repelDistance > 0f && ! bossState && hitInfo.source != null)
				{
					AIStateRepel repelState = GetAIState("Repel") as AIStateRepel;
					Vector3 diff = GetTransform().position - hitInfo.source.GetTransform().position;
					// The push direction is the vector from the attacker to this character.
					repelState.SetRepel(hitInfo.repelDistance,0.2f,diff);
					SwitchFSM(repelState);
					
				}
				else
				{
					bool switchHurtState = false;
					if(objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_HERO)
					{
						if(isCrit || hitInfo.isBash)
						{
							switchHurtState = true;
						}
						
					}
					else 
					{
						if(!inAttackState || hitInfo.isBash)
						{
							switchHurtState = true;
						}
					}
					
					// Only a single hit above the threshold interrupts a skill, and the state then
					// drops to the default Idle.
					if(skillAttack && skillBreakNeedDamage > 0 && result.damage > skillBreakNeedDamage)
					{
						SwitchFSM(GetDefaultAIState());
					}
				}
				#endregion
				#region 击中产生的BUFF
				// Buffs apply only when the target survives the hit.
				if(hitInfo.buffs != null)
				{
					for(int i=0,buffSize = hitInfo.buffs.Count; i< buffSize; i++)
					{
						IBuffManager buffManager = GetBuffManager();
						buffManager.AddBuff(hitInfo.buffs[i]);
					}
				}
				#endregion
			}
			result.target = this;
			if(hitInfo.source != null)
			{
				hitInfo.source.HitResult(result);
			}
			return result;
		}

		
		/// <summary>
		/// A dead target gets nothing and the source is not told. The heal amount is not capped at
		/// hpMax here. Buffs apply even when the amount is zero.
		/// </summary>
		public override HitResultInfo OnHeal( HitInfo hitInfo)
		{
			HitResultInfo result = new HitResultInfo();
			
			if(! Alive())
			{
				return result;
			}
			
			bool isCrit = false;
			result = GetHealData(hitInfo);
			
			
			if(result.damage > 0)
			{
				// The heal number is shown offline or when this instance is the server. Offline,
				// hp is raised directly. Online, an UpdateHp request carries the amount when
				// hitInfo.isServer is set.
				if(Util.s_offlineMode || isServer)
				{
					//数值特效
					EffectNumManager.Instance.GenerateEffectNum(EffectNumber.EffectNumType.Heal,result.damage,effectPointUpHead.position);
					if(Util.s_offlineMode)
					{
						hp += (int)result.damage;
					}
					else if(hitInfo.isServer)
					{
						wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, (int)result.damage);
					}
				}
				
				
			}

			// As in OnHit, a missing buff list adds no buffs.
			int buffSize = hitInfo.buffs != null ? hitInfo.buffs.Count : 0;
			for(int i=0; i< buffSize; i++)
			{
				IBuffManager buffManager = GetBuffManager();
				buffManager.AddBuff(hitInfo.buffs[i]);
			}

			result.target = this;
			if(hitInfo.source != null)
			{
				hitInfo.source.HitResult(result);
			}

			return result;
		}
		
		
		#endregion
		
		private void DoSpecialHit()
		{
			
		}
		/// <summary>
		/// Builds a new HitInfo from the base one before scaling. For example, damage 20 with
		/// multiplier 1.5 gives 30.
		/// </summary>
		public override HitInfo GetHitInfo()
		{
			HitInfo retHitInfo = base.GetHitInfo();
			//公式暂且简单处理 战士强化物理攻击
			if(MeleeDamageMultiplier != 1f)
			{
				retHitInfo = new HitInfo(retHitInfo);
				retHitInfo.damage *= MeleeDamageMultiplier;
			}

			return retHitInfo;
		}

		/// <summary>
		/// Outside survival: melee 50 against defPHY 20 with defFinal 0.25 gives 30 × 0.75 = 22.5.
		/// Natures other than Melee and Spell use only defFinal. Survival mode passes the raw
		/// damage through.
		/// </summary>
		public virtual HitResultInfo  GetHitDamage(HitInfo hitInfo)
		{
			//Client get result
			HitResultInfo resultInfo = new HitResultInfo();
			resultInfo.isHit = true;
			if(DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
			{
				if(hitInfo.attackNature == Defined.Natrue.Melee)
				{
					resultInfo.damage = (Mathf.Max(hitInfo.damage - defPHY,0f)) * (1f - Mathf.Min(defFinal, 1f));
				}
				else if(hitInfo.attackNature == Defined.Natrue.Spell)
				{
					resultInfo.damage = (Mathf.Max(hitInfo.damage - defSpell,0f)) * (1 - Mathf.Min(defFinal, 1f));
				}
				else
				{
					resultInfo.damage = hitInfo.damage * (1 - Mathf.Min(defFinal, 1f));
				}
				
			}
			else
			{
				resultInfo.damage = hitInfo.damage;
			}
			
			resultInfo.target = this;
			return resultInfo;
		}
		
		public virtual HitResultInfo GetHealData(HitInfo hitInfo)
		{
			HitResultInfo resultInfo = new HitResultInfo();
			resultInfo.isHit = true;
			resultInfo.damage = hitInfo.damage;
			resultInfo.target = this;
			return resultInfo;
		}
		
		
		#region status change function
		public override void OnHurt(bool switchHurtState)
		{
			base.OnHurt(switchHurtState);
		}
		
		/// <summary>
		/// After the base handling this raises OnCharacterDeath and stops the prefab effects. In
		/// Flag mode it also drops the flag held under this uid.
		/// </summary>
		public override void OnDeath()
		{
			base.OnDeath();
			
			if(OnCharacterDeath != null)
			{
				OnCharacterDeath(true);
			}
			ResetAllEffect();

			if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Flag)
			{
				GameLogic.Instance.PutdownFlag(uid);
			}
		}

		public SkeletonAnimationHandle SkeletonAnimUp{
			get{
				return m_halfSkeletonAnimUp;
			}
		}
		public SkeletonAnimationHandle SkeletonAnimDown{
			get{
				return m_halfSkeletonAnimDown;
			}
		}

		/// <summary>
		/// Returns false for an empty name, a missing object, a looping animation already playing
		/// alone, or no config entry. Config names with a count above 1 get "0" plus an index
		/// appended. With count 3 the calls cycle 01, 02, 03, then 01 again. Move and MoveBack play
		/// on track 1, Attack and Skill on track 2, and everything else on track 0 after clearing
		/// track 1.
		/// </summary>
		public override bool AnimationPlay(string animName,bool loop,float checkPlayTime = -1)
		{
			if(animName == null || animName == string.Empty || m_gameObject == null)
			{
				return false;
			}

			if(m_crrentAnimationName.Count == 1 && m_crrentAnimationName[0] == animName && loop)
			{
				return false;
			}
			DataConf.Conf_AnimationData attackData = DataCenter.Conf().GetAnimationData(modelName,animName);
			if(attackData == null)
			{
				Debug.Log("----- animData is null!! " + modelName + "    " + animName);
				return false;
			}
			string attackAnim = attackData.animName;
			// The counter is shared across animations, so alternating two multi-variant animations
			// can skip variants of each.
			if(attackData.count > 1)
			{
				attackAnim = attackAnim + "0" + (m_attckAnimIndex + 1);
				m_attckAnimIndex ++;
				if (m_attckAnimIndex >= attackData.count)
				{
					m_attckAnimIndex = 0;
				}
			}

			m_skeletonAnimation.loop = loop;

			m_lastAnimationName = m_crrentAnimationName;

			//每次播放清空状态
			m_crrentAnimationName.Clear();
			m_crrentAnimationName.Add(animName);

			// Tracks 1 and 2 layer over track 0, so attacks can play while moving.
			int animTrackIndex = -1;
			if(animName == "Move" || animName == "MoveBack"){
				m_skeletonAnimation.state.SetAnimation(1,attackAnim,loop);
				animTrackIndex = 1;
			}else if(animName == "Attack" || animName == "Skill"){
				m_skeletonAnimation.state.SetAnimation(2,attackAnim,loop);
				animTrackIndex = 2;
			}else{
				m_skeletonAnimation.state.SetEmptyAnimation(1,0);
				m_skeletonAnimation.state.SetAnimation(0,attackAnim,loop);
				animTrackIndex = 0;
			}

			float animDuration = m_skeletonAnimation.state.GetCurrent(animTrackIndex).AnimationEnd;

			// The TimeScale is set so the clip lasts checkPlayTime seconds. An end of 1.2 with
			// checkPlayTime 0.6 gives a scale of 2.
			if(checkPlayTime != -1f)
			{
				m_skeletonAnimation.state.GetCurrent(animTrackIndex).TimeScale  = 
					m_skeletonAnimation.state.GetCurrent(animTrackIndex).AnimationEnd/checkPlayTime;
				animDuration = checkPlayTime;
			}

			return true;
		}

		/// <summary>
		/// Same track routing as the other overload. Passing cut as true restarts a looping
		/// animation that is already current.
		/// </summary>
		public override bool AnimationPlay(string animName,bool loop,bool cut)
		{
			if(string.IsNullOrEmpty(animName) || m_gameObject == null)
			{
				return false;
			}
			
			if(m_crrentAnimationName.Count == 1 && m_crrentAnimationName[0] == animName && loop && !cut)
			{
				return false;
			}
			DataConf.Conf_AnimationData attackData = DataCenter.Conf().GetAnimationData(modelName,animName);
			if(attackData == null)
			{
				Debug.Log("----- animData is null!! " + modelName + "    " + animName);
				return false;
			}
			string attackAnim = attackData.animName;
			if(attackData.count > 1)
			{
				attackAnim = attackAnim + "0" + (m_attckAnimIndex + 1);
				m_attckAnimIndex ++;
				if (m_attckAnimIndex >= attackData.count)
				{
					m_attckAnimIndex = 0;
				}
			}
			
			m_skeletonAnimation.loop = loop;
			
			m_lastAnimationName = m_crrentAnimationName;
			
			//每次播放清空状态
			m_crrentAnimationName.Clear();
			m_crrentAnimationName.Add(animName);
			
			int animTrackIndex = -1;
			if(animName == "Move" || animName == "MoveBack"){
				m_skeletonAnimation.state.SetAnimation(1,attackAnim,loop);
				animTrackIndex = 1;
			}else if(animName == "Attack" || animName == "Skill"){
				m_skeletonAnimation.state.SetAnimation(2,attackAnim,loop);
				animTrackIndex = 2;
			}else{
				m_skeletonAnimation.state.SetEmptyAnimation(1,0);
				m_skeletonAnimation.state.SetAnimation(0,attackAnim,loop);
				animTrackIndex = 0;
			}
			float animDuration = m_skeletonAnimation.state.GetCurrent(animTrackIndex).AnimationEnd;
			if(loop)
			{
				// A looping clip starts at a random point within its length instead of frame zero.
				m_skeletonAnimation.state.GetCurrent(animTrackIndex).TrackTime = UnityEngine.Random.Range(0, animDuration);
			}
			
			return true;
		}
		/// <summary>
		/// Attack and Skill live on track 2, so stopping them empties that track and leaves
		/// movement on track 1.
		/// </summary>
		public override void AnimationStop(string name)
		{
			base.AnimationStop(name);
			if(name == "Attack" || name == "Skill"){
				m_skeletonAnimation.state.SetEmptyAnimation(2,0);
			}

		}


		//直接播放 不过渡 主要用于Lobby
		public override void AnimationPlayDirect(string animName,bool loop)
		{
			// Skips the config lookup and variant numbering. The name goes straight to track 0
			// after resetting the skeleton to its setup pose. A same-name call is ignored even if
			// the loop setting differs.
			if(string.IsNullOrEmpty(animName) || m_gameObject == null)
			{
				return ;
			}
			
			if(m_crrentAnimationName.Count == 1 && m_crrentAnimationName[0] == animName)
			{
				return ;
			}
			
			m_skeletonAnimation.loop = loop;
			
			m_lastAnimationName = m_crrentAnimationName;
			
			//每次播放清空状态
			m_crrentAnimationName.Clear();
			m_crrentAnimationName.Add(animName);

			m_skeletonAnimation.skeleton.SetToSetupPose();
			m_skeletonAnimation.state.SetAnimation(0, animName, loop);
			if(loop)
			{
				float animDuration = m_skeletonAnimation.state.GetCurrent(0).AnimationEnd;
				m_skeletonAnimation.state.GetCurrent(0).TrackTime = UnityEngine.Random.Range(0, animDuration);
			}
		}

		//播放完成
		public override bool AnimationPlaying(string name)
		{
			// True while the named animation is the sole current one and either loops or has not
			// finished on track 0. Tracks 1 and 2 are not checked, and any exception reads as not
			// playing.
			if(name == null || name == string.Empty || m_gameObject == null)
			{
				return false;
			}

			if(m_skeletonAnimation == null || m_skeletonAnimation.state == null){
				return false;
			}
			
			if(m_crrentAnimationName.Count != 1 || m_crrentAnimationName[0] != name)
			{
				return false;
			}

			try {
				if (m_skeletonAnimation.loop) {
					return true;
				}

				
				// GetCurrent(0) is null when track 0 is empty, and the catch below turns that into
				// false.
				if(m_skeletonAnimation.state.GetCurrent(0).IsComplete)
				{
					return false;
				}
			} catch (System.Exception ex) {
				
				return false;
			}

			return true;
		}

		/// <summary>
		/// Despite the name, the value is written into the animation's Duration in the skeleton
		/// data.
		/// </summary>
		public override void SetAnimationSpeed(string name,float speed)
		{
			if(name == null || name == string.Empty || m_gameObject == null)
			{
				return;
			}
			m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration = speed;
			
		}
		/// <summary>
		/// Only ever shortens the Duration. A Duration of 1.0 with 0.8 becomes 0.8, while 1.5
		/// leaves it at 1.0.
		/// </summary>
		public void CheckAnimationSpeed(string name,float speed)
		{
			if(name == null || name == string.Empty || m_gameObject == null)
			{
				return;
			}
			float orginAnimationLength = m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration;
			if(orginAnimationLength > speed)
			{
				m_skeletonAnimation.state.Data.skeletonData.FindAnimation(name).Duration = speed;
			}
			
		}

		public SkeletonAnimation GetSkeletonAnimation()
		{
			return m_skeletonAnimation;
		}
		#endregion
		#region Weapon
		/// <summary>
		/// Returns a short per-weapon name, or "fist" when no weapon is held or the type has no
		/// case.
		/// </summary>
		public string GetAnimWeaponTypeName()
		{
			if(m_weaponManager.CurrentUseWeapon == null)
				return "fist";
			
			switch(m_weaponManager.CurrentUseWeapon.m_weaponType)
			{
			case Defined.WeaponType.WoodStick:
				return "mb";
			case Defined.WeaponType.IronStick:
				return "tb";
			case Defined.WeaponType.Sword:
				return "kd";
			case Defined.WeaponType.AutomaticRifle:
				return "ak";
			case Defined.WeaponType.MicroSubmachineGun:
				return "cfq";
			case Defined.WeaponType.GrenadeLauncher:
				return "ldq";
			case Defined.WeaponType.Pistol:
				return "sq";
			case Defined.WeaponType.Shotgun:
				return "sd";
			case Defined.WeaponType.Sniper:
				return "ju";
			case Defined.WeaponType.CanJiaoJi:
				return "cjj";
			case Defined.WeaponType.JinGuBang:
				return "jgb";
			case Defined.WeaponType.GuangJian:
				return "gj";
			case Defined.WeaponType.RanSeQiang:
				return "rsq";
			case Defined.WeaponType.MaoQiang:
				return "mq";
			case Defined.WeaponType.GangTieShouTao:
				return "gtst";
			case Defined.WeaponType.HunDouLuo:
				return "hdl";
			case Defined.WeaponType.NuNiaoPao:
				return "nnp";
			case Defined.WeaponType.EnergyAbsorption:
				return "xcq";
			default:
				return "fist";
			}
		}
		#endregion
		#region Effect
		/// <summary>
		/// Prefab-owned effects take precedence. Other names go to effectPlayManager.
		/// </summary>
		public void PlayerEffect(string name)
		{
			if(effectManager.ContainsKey(name))
			{
				effectManager[name].PlayEffect();
			}
			else
			{
				effectPlayManager.PlayEffect(name,true);
			}
		}
		
		/// <summary>
		/// A prefab effect is moved by repositioning its Root before playing.
		/// </summary>
		public void PlayerEffect(string name,Vector3 position)
		{
			if(effectManager.ContainsKey(name))
			{
				effectManager[name].Root.transform.position = position;
				effectManager[name].PlayEffect();
			}
			else
			{
				effectPlayManager.PlayEffect(name,position,true);
			}
		}
		
		public void StopEffect(string name)
		{
			if(effectManager.ContainsKey(name))
			{
				effectManager[name].StopEffect();
			}
			else
			{
				effectPlayManager.StopEffect(name);
			}
		}

		/// <summary>
		/// Stops only the prefab effects in effectManager. Effects started through
		/// effectPlayManager keep running.
		/// </summary>
		public void ResetAllEffect()
		{
			foreach(EffectControl ec in effectManager.Values)
			{
				ec.StopEffect();
			}
		}

		public EffectControl GetEffectControl(string name)
		{
			if(effectManager.ContainsKey(name))
			{	
				return effectManager[name];
			}
			else
			{
				return null;
			}
		}
		#endregion
		#region 技能与射击
		//技能开始释放
		public virtual void SkillStart()
		{
			// Marks a skill as active and clears any previous hit, so EmitBullet's skillHit guard
			// starts out open.
			skillAttack = true;
			skillHit = false;
			needLerpingPos = false;
		}
		//技能释放结束
		public virtual void SkillEnd()
		{
			// Also clears the unique-skill flag that makes EmitBullet(target) return early.
			heroSkillManager.isUniqueSKill = false;
			skillAttack = false;
			skillHit = false;
			needLerpingPos = true;
		}
		//技能蓄力
		public virtual void SkillCharge()
		{
			SwitchFSM(GetAIState("SkillCharge"));
		}
		//技能释放
		public virtual void UseSkill()
		{
		}

		public void ReleaseSkill(){
			
		}

		//创建子弹Buffer
		private void CreateBuffer()
		{
			// Builds a pool of 10 inactive bullets under a parent named after the bullet file,
			// each loaded from Resources under Models/Objects/. Tracking bullets get TrackingMove,
			// and Bezier bullets get ArrowPathBezier3D wired to OnLanding and HitEffect. All
			// bullets get LinearMove and BulletTriggerScript.
			DataConf.Conf_RoleData roleData =  GetConfigRoleData(); 
			if(roleData == null)
			{
				return;
			}
			if(roleData.bulletType != Defined.BulletType.None)
			{
				DataConf.BulletData bulletData = DataCenter.Conf().GetBulletDataByIndex((int)roleData.bulletType);
				
				GameObject parentBullet = new GameObject();
				parentBullet.name = bulletData.fileName;
				parentBullet.transform.SetParent(BattleBufferManager.s_objectRoot.transform);
				
				// The pool size sets how many bullets this character can have in flight from its
				// own buffer.
				m_bulletBuffer = new OMH2ObjectBuffer(10);
				
				for(int i=0; i<m_bulletBuffer.Size; i++)
				{
					Bullet bullet = new Bullet();
					bullet.sourceType = Defined.EffectSourceType.Unity3d;
					bullet.Initialize((GameObject)Resources.Load("Models/Objects/" + bulletData.fileName),bulletData.fileName);
					GameObject bulletTarget = bullet.GetGameObject();
					
					// The trajectory type is also copied into the bullet attributes, which
					// EmitBullet reads to choose its launch method.
					if(bulletData.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking)
					{
						bulletTarget.AddComponent<TrackingMove>();
					}
					else if(bulletData.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
					{
						ArrowPathBezier3D bulletMove = bulletTarget.AddComponent<ArrowPathBezier3D>();
						bulletMove.autoDestroy = false;
						bulletMove.onPreTerminal = bullet.OnLanding;
						bulletMove.onTerminal = bullet.HitEffect;
					}
					
					bulletTarget.AddComponent<LinearMove>();
					bulletTarget.AddComponent<BulletTriggerScript>();
					
					bullet.attribute = new Bullet.BulletAttribute();
					bullet.attribute.speed = bulletData.speed;
					bullet.attribute.trajectoryType = bulletData.trajectoryType;
					
					bulletTarget.SetActive(false);
					
					bullet.GetTransform().SetParent(parentBullet.transform);
					m_bulletBuffer.AddObj(bullet);
				}
			}
		}
		
		public virtual void EmitBullet(Vector3 direction,float distanceLife)
		{
			Bullet bullet = GetBulletFromBuffer();
			if(bullet == null)
			{
				return ;
			}
			
			if(bullet != null)
			{
				bullet.hitInfo = GetHitInfo();
				bullet.SetBullet(this,m_firePoint.position);
				bullet.Emit(distanceLife,direction);
			}
		}

		/// <summary>
		/// Returns early during a unique skill or when skillHit is set. Otherwise it takes a pooled
		/// bullet and fires it either along the facing when no target is given, or at the target
		/// using its trajectory type.
		/// </summary>
		public virtual void EmitBullet(OMH2ActiveObject target,int layer = -1)
		{
			if(heroSkillManager.isUniqueSKill) {
				return;
			}
			
			if(skillHit) {
				return ;
			}
			
			Bullet bullet = null;
			
			float shootDistance = shootRange;

			bullet = GetBulletFromBuffer();		
			if(bullet== null)
			{
				return ;
			}

			bullet.hitInfo = GetHitInfo();
			//线性飞行
			if(target == null)
			{
				// A zero facing defaults to +X so the bullet still has a direction.
				if(FaceDirection == Vector3.zero)
				{
					FaceDirection = Vector3.right;
				}

				// Bezier bullets aim at a point shootRange ahead, with shootRange/10 as the second
				// argument (8 gives 0.8). Straight and tracking bullets start 0.5 ahead of the
				// fire point and fly shootRange + 0.5.
				Vector3 targetPosition = GetTransform().position + FaceDirection.normalized * shootDistance;
				if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
				{
					bullet.SetBullet(this,m_firePoint.position);
					bullet.EmitBezier3D(targetPosition,shootDistance/10f);
				}
				else if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.None || 
				         bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking)
				{
					Vector3 firePointpos =  m_firePoint.position + FaceDirection.normalized * 0.5f;
					bullet.SetBullet(this,firePointpos);
					bullet.Emit(shootDistance + 0.5f,FaceDirection);
				}
				return ;
				
			}
			
			if(target == null || ! target.Alive())
			{
				return ;
			}
			//子弹是贝塞尔曲线
			if(bullet != null)
			{
				// The dispatch follows the pool's trajectory type. Straight bullets fly along the
				// facing rather than toward the target.
				if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Bezier)
				{
					bullet.SetBullet(this,m_firePoint.position);
					bullet.EmitBezier3D(target);
				}
				else if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.None)
				{
					bullet.SetBullet(this,m_firePoint.position);
					bullet.Emit(shootDistance + 0.5f,FaceDirection);
				}
				else if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.PARABOLA)
				{
					bullet.SetBullet(this,m_firePoint.position);
					bullet.EmitParabola(target);
					
				}
				else if(bullet.attribute.trajectoryType == Bullet.TRAJECTORY_TYPE.Tracking)
				{
					bullet.SetBullet(this,m_firePoint.position);
					bullet.EmitTracking(target);
				}
			}
			
			if(skillHit)
			{
				skillHit = false;
			}
		}

		
		//从缓存获取子弹
		public virtual Bullet GetBulletFromBuffer()
		{
			// Null when this role has no bullet pool. Otherwise it returns whatever the buffer's
			// GetObject gives.
			if(m_bulletBuffer == null)
			{
				return null;
			}
			
			Bullet bullet = m_bulletBuffer.GetObject() as Bullet;
			return bullet;
		}
		
		public virtual OMH2Object GetSkillObjectFromBuffer()
		{
			return m_skillObjectBuffer.GetObject();
		}
		#endregion
		#region Find Target

		//获得目标
		public OMH2ActiveObject GetNeareastAllian(Vector3 position,float range)
		{

			// Candidates come from the character's own layer, so the searcher itself can be
			// returned.
			int allianlayerMask = GetAllianLayerMask();
			Collider[] enemys = Physics.OverlapSphere(position, range, allianlayerMask);
			
			
			if (enemys.Length > 0) {
				
				// The first collider seeds the answer. If it has no OMH2BindObject, the whole
				// search returns null. Later candidates must be alive and closer; the seed is
				// checked for being alive only at the end.
				OMH2BindObject bindObj = enemys[0].gameObject.GetComponent<OMH2BindObject>();
				if(bindObj != null)
				{
					OMH2ActiveObject neareastEnemy = bindObj.GetObject() as OMH2ActiveObject;
					float length = (neareastEnemy.GetTransform().position -position).sqrMagnitude;
					for (int i = 1; i < enemys.Length; i ++) {
						//查找最近的目标
						float newLength = (enemys[i].transform.position - position).sqrMagnitude;
						if(newLength < length)
						{
							OMH2BindObject newBindObj = enemys [i].gameObject.GetComponent<OMH2BindObject>();
							if(newBindObj != null)
							{
								OMH2ActiveObject newEnemy = newBindObj.GetObject() as OMH2ActiveObject;
								if(newEnemy.Alive())
								{
									neareastEnemy = newBindObj.GetObject() as OMH2ActiveObject;
									length = newLength;
								}
								
							}
						}
					}
					if(! neareastEnemy.Alive())
					{
						return null;
					}
					return neareastEnemy;
					
					
					
				}
			}
			return null;
		}
		
		/// <summary>
		/// Same seeding as GetNeareastAllian, but it keeps the lowest hp. On a tie the earlier
		/// collider wins.
		/// </summary>
		public OMH2ActiveObject GetLeastHpAllian(Vector3 position,float range)
		{

			int allianlayerMask = GetAllianLayerMask();
			Collider[] enemys = Physics.OverlapSphere(position, range, allianlayerMask);
			
			
			if (enemys.Length > 0) {
				
				OMH2BindObject bindObj = enemys[0].gameObject.GetComponent<OMH2BindObject>();
				if(bindObj != null)
				{
					OMH2ActiveObject neareastEnemy = bindObj.GetObject() as OMH2ActiveObject;
					int leastHp = neareastEnemy.hp;
					for (int i = 1; i < enemys.Length; i ++) {
						OMH2BindObject newBindObj = enemys[i].gameObject.GetComponent<OMH2BindObject>();
						if(newBindObj != null)
						{
							OMH2ActiveObject newEnemy = newBindObj.GetObject() as OMH2ActiveObject;
							int newHp = newEnemy.hp;
							if(newHp < leastHp )
							{
								if(newEnemy.Alive())
								{
									neareastEnemy = newEnemy;
									leastHp = newHp;
								}
							}
						}
					}
					if(! neareastEnemy.Alive())
					{
						return null;
					}
					return neareastEnemy;
				}
			}
			return null;
		}
		
		public OMH2ActiveObject [] GetAlliansInRange(Vector3 position,float range)
		{
			return GetTargetsInRange(position,range,GetAllianLayerMask(),true);
		}
		
		//获取范围内的敌人
		public OMH2ActiveObject [] GetEnemiesInRange(Vector3 position,float range)
		{
			// Passes false for searchSelf, so the caller is never among the results.
			return GetTargetsInRange(position,range,GetEnemyLayerMask(),false);
		}


		/// <summary>
		/// The array is sized to the collider count, and skipped or filtered entries leave null
		/// slots at the end. Callers must skip nulls. The method returns null when nothing
		/// overlaps. In survival mode, targets behind scene geometry are dropped.
		/// </summary>
		OMH2ActiveObject[] GetTargetsInRange(Vector3 position,float range,int layerMask,bool searchSelf)
		{
			OMH2ActiveObject[] retObjs = null;
			
			Collider[] enemys = Physics.OverlapSphere(position, range, layerMask);
			
			int length = enemys.Length;

			if(length > 0)
			{
				// For example, 5 colliders with 2 dead targets returns 3 objects followed by 2
				// nulls.
				retObjs = new OMH2ActiveObject[length];
				int allianObjNum = 0;
				for(int i=0; i < length; i ++)
				{
					OMH2BindObject bindObj = enemys [i].gameObject.GetComponent<OMH2BindObject>();
					if(bindObj != null)
					{
						OMH2ActiveObject newEnemy = bindObj.GetObject() as OMH2ActiveObject;
						if (! searchSelf && newEnemy == this)
						{
							continue;
						}
						bool selfState = true;
						if(newEnemy.Alive() && selfState)
						{
							if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
							{
								if(IsBlocked(position,newEnemy.GetTransform().position))
								{
									continue;
								}
							}
							retObjs[allianObjNum ++] = newEnemy;
						}
					}
				}
			}

			return retObjs;
		}
		
		/// <summary>
		/// Like GetNeareastAllian but over enemies, and the caller is excluded both during the scan
		/// and in the final check.
		/// </summary>
		public OMH2ActiveObject GetNeareastEnemy(Vector3 position,float range)
		{
			int enemylayerMask = GetEnemyLayerMask();
			Collider[] enemys = Physics.OverlapSphere(position, range, enemylayerMask);
			
				
			if (enemys.Length > 0) {
				

				OMH2BindObject bindObj = enemys[0].gameObject.GetComponent<OMH2BindObject>();
				if(bindObj != null)
				{
					OMH2ActiveObject neareastEnemy = bindObj.GetObject() as OMH2ActiveObject;
					float length = (neareastEnemy.GetTransform().position -position).sqrMagnitude;
					bool selfState = true;
					for (int i = 1; i <  enemys.Length; i ++) {
						//查找最近的目标
						float newLength = (enemys[i].transform.position - position).sqrMagnitude;
						if(newLength < length)
						{
							OMH2BindObject newBindObj = enemys [i].gameObject.GetComponent<OMH2BindObject>();
							if(newBindObj != null)
							{
								OMH2ActiveObject newEnemy = newBindObj.GetObject() as OMH2ActiveObject;
								if(newEnemy.Alive() && newEnemy != this  && selfState)
								{
									neareastEnemy = newBindObj.GetObject() as OMH2ActiveObject;
									length = newLength;
								}
								
							}
						}
					}
					if(! neareastEnemy.Alive() || neareastEnemy == this || ! selfState)
					{
						return null;
					}
					return neareastEnemy;

						
					
				}
			}
			return null;
		}
		
		/// <summary>
		/// Searches around the source and excludes the source rather than the caller. Only alive
		/// and visible objects qualify.
		/// </summary>
		public OMH2ActiveObject GetNeareastEnemy(OMH2ActiveObject source,float range)
		{
			int enemylayerMask = GetEnemyLayerMask();
			Collider[] enemys = Physics.OverlapSphere(source.GetTransform().position, range, enemylayerMask);
			
			
			if (enemys.Length > 0) {
				
				OMH2BindObject bindObj = enemys[0].gameObject.GetComponent<OMH2BindObject>();
				if(bindObj != null)
				{
					OMH2ActiveObject neareastEnemy = bindObj.GetObject() as OMH2ActiveObject;
					float length = (neareastEnemy.GetTransform().position - source.GetTransform().position).sqrMagnitude;
					bool selfState = true;
					for (int i = 1; i <  enemys.Length; i ++) {
						//查找最近的目标
						float newLength = (enemys[i].transform.position - source.GetTransform().position).sqrMagnitude;
						if(newLength < length)
						{
							OMH2BindObject newBindObj = enemys [i].gameObject.GetComponent<OMH2BindObject>();
							if(newBindObj != null)
							{
								OMH2ActiveObject newEnemy = newBindObj.GetObject() as OMH2ActiveObject;
								if(newEnemy.Alive() && newEnemy.isVisible && newEnemy != source && selfState)
								{
									neareastEnemy = newBindObj.GetObject() as OMH2ActiveObject;
									length = newLength;
								}
								
							}
						}
					}
					// The source itself is never returned as its own nearest enemy.
					if(! neareastEnemy.Alive() || ! neareastEnemy.isVisible || neareastEnemy == source || ! selfState)
					{
						return null;
					}
					return neareastEnemy;
					
					
					
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// Picks the alive, visible enemy with the lowest hp. An invalid seed is dropped only by
		/// the final check.
		/// </summary>
		public OMH2ActiveObject GetLeastHpEnemy(Vector3 position,float range)
		{
			int enemylayerMask = GetEnemyLayerMask();
			Collider[] enemys = Physics.OverlapSphere(position, range, enemylayerMask);
			
			
			if (enemys.Length > 0) {
				
				OMH2BindObject bindObj = enemys[0].gameObject.GetComponent<OMH2BindObject>();
				if(bindObj != null)
				{
					OMH2ActiveObject neareastEnemy = bindObj.GetObject() as OMH2ActiveObject;
					int leastHp = neareastEnemy.hp;
					bool selfState = true;
					for (int i = 1; i < enemys.Length; i ++) {
						OMH2BindObject newBindObj = enemys [i].gameObject.GetComponent<OMH2BindObject>();
						if(newBindObj != null)
						{
							OMH2ActiveObject newEnemy = newBindObj.GetObject() as OMH2ActiveObject;
							if(newEnemy.Alive() && newEnemy.isVisible && selfState)
							{
								int newHp = newEnemy.hp;
								if(newHp < leastHp )
								{
									neareastEnemy = newBindObj.GetObject() as OMH2ActiveObject;
									leastHp = newHp;
								}
							}
							
						}
					}
					if(! neareastEnemy.Alive() || ! neareastEnemy.isVisible)
					{
						return null;
					}
					return neareastEnemy;
					
				}
			}
			return null;
		}
		
		
		
		
		
		public OMH2ActiveObject GetAllianInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle)
		{
			int allianLayerMask = GetAllianLayerMask();
			return GetTargetInSector(position,range,searchDirection,searchAngle,allianLayerMask);
		}
		
		public OMH2ActiveObject GetEnemyInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle)
		{
			int enemyLayerMask = GetEnemyLayerMask();
			return GetTargetInSector(position,range,searchDirection,searchAngle,enemyLayerMask);
		}

		/// <summary>
		/// Picks the target with the smallest angle from searchDirection, within searchAngle on
		/// either side. A searchAngle of 30 therefore covers a 60-degree cone. Height differences
		/// count toward the angle.
		/// </summary>
		OMH2ActiveObject GetTargetInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle,int layerMask)
		{
			Collider[] targets = Physics.OverlapSphere(position, range, layerMask);
			
			if (targets.Length > 0) {
				
				OMH2ActiveObject searchTarget = null;
				float temp = float.MaxValue;
				for (int i = 0,iMax = targets.Length; i <  iMax; i ++) {

					OMH2BindObject curBindObj = targets[i].gameObject.GetComponent<OMH2BindObject>();
					if(curBindObj != null)
					{
						OMH2ActiveObject curObj = curBindObj.GetObject() as OMH2ActiveObject;
						if(curObj == this || ! curObj.Alive())
						{
							continue;
						}
						Vector3 selfVector = curObj.GetTransform().position - position;
						// Vector3.Angle returns 0 to 180 regardless of side, so the cone is
						// symmetric.
						float angle = Vector3.Angle(selfVector,searchDirection);
						if(angle > searchAngle)
						{
							continue;
						}
						if(temp > angle)
						{
							temp = angle;
							searchTarget = curObj;
							
						}
					}
				}
				return searchTarget;
			}
			return null;
		}


		public OMH2ActiveObject [] GetAlliansInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle)
		{
			return GetTargetsInSector(position,range,searchDirection,searchAngle,GetAllianLayerMask());

		}
		
		public OMH2ActiveObject [] GetEnemiesInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle)
		{
			return GetTargetsInSector(position,range,searchDirection,searchAngle,GetEnemyLayerMask());
		}
		
		/// <summary>
		/// Unlike GetTargetInSector, this one returns every match. It returns null when nothing
		/// overlaps and an empty array when colliders exist but none pass.
		/// </summary>
		OMH2ActiveObject[] GetTargetsInSector(Vector3 position,float range,Vector3 searchDirection,float searchAngle,int layerMask)
		{
			int allianObjNum = 16;
			
			Collider[] targets = Physics.OverlapSphere(position, range, layerMask);
			
			int length = targets.Length;
			if(length > 0)
			{
				List<OMH2ActiveObject> allianObjs = new List<OMH2ActiveObject> ();
				for(int i=0; i < length; i ++)
				{
					OMH2BindObject curBindObj = targets[i].gameObject.GetComponent<OMH2BindObject>();
					if(curBindObj != null)
					{
						OMH2ActiveObject curObj = curBindObj.GetObject() as OMH2ActiveObject;
						
						if(curObj == this || ! curObj.Alive())
						{
							continue;
						}
						// The origin is lifted to the target's height, so only the horizontal
						// angle matters.
						Vector3 selfVector = curObj.GetTransform().position - new Vector3(position.x,curObj.GetTransform().position.y,position.z);
						float magnitu = selfVector.magnitude;
						float angle = Vector3.Angle(selfVector,searchDirection);
						// A target within 0.05 horizontally passes regardless of angle, since its
						// direction is meaningless.
						if(angle > searchAngle && magnitu > 0.05f)
						{
							continue;
						}
						if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
						{
							//子弹一定能击中角色
							if(IsBlocked(position,curObj.GetTransform().position))
							{
								continue;
							}
						}
						
						allianObjs.Add(curObj);
					}
				}
				OMH2ActiveObject[] retObjs = allianObjs.ToArray();
				
				return retObjs;
			}
			return null;
		}

		public OMH2ActiveObject [] GetEnemiesInDirection(Vector3 position,float range,float width,Vector3 direction)
		{
			return GetTargetsInDirection(position,range,width,direction,GetEnemyLayerMask());

		}

		/// <summary>
		/// Sweeps a sphere of radius width/2 along the direction for range units, so a width of 2
		/// gives a 1-unit radius. It returns null when nothing is hit.
		/// </summary>
		OMH2ActiveObject[] GetTargetsInDirection(Vector3 position,float range,float width,Vector3 direction,int layerMask)
		{
			int allianObjNum = 16;
			
			RaycastHit[] hits = Physics.SphereCastAll(position,width/2f,direction.normalized,range,layerMask);
			
			if (hits.Length > 0) {
				List<OMH2ActiveObject> allianObjs = new List<OMH2ActiveObject> ();
				for(int i=0; i < hits.Length; i ++)
				{
					OMH2BindObject curBindObj = hits[i].collider.gameObject.GetComponent<OMH2BindObject>();
					if(curBindObj != null)
					{
						OMH2ActiveObject curObj = curBindObj.GetObject() as OMH2ActiveObject;
						
						if(curObj == this || ! curObj.Alive())
						{
							continue;
						}
						if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
						{
							//子弹一定能击中角色
							if(IsBlocked(position,curObj.GetTransform().position))
							{
								continue;
							}
						}
						allianObjs.Add(curObj);
					}
				}
				OMH2ActiveObject[] retObjs = allianObjs.ToArray();
				return retObjs;
			}
			return null;
		}
		
		/// <summary>
		/// Casts horizontally at A's height toward B's x and z, and any scene hit counts as
		/// blocked.
		/// </summary>
		private bool IsBlocked(Vector3 positionA,Vector3 positionB)
		{
			// The scene layer, the same mask as the ground rays.
			int mask = GameLayer.BitScene;
			Vector3 direction  = new Vector3(positionB.x,positionA.y,positionB.z) - positionA;
			Vector3 offset = Vector3.zero;
			// Targets at or below 0.1 height lift the ray start by 0.2 so it does not run along
			// the floor.
			if(positionB.y <= 0.1f )
			{
				offset = new Vector3(0f,0.2f,0f);
			}
			RaycastHit [] hits = Physics.RaycastAll(positionA + offset,direction.normalized,direction.magnitude,mask);
			if(hits != null && hits.Length > 0)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Checks the scene and wall layers along the full 3D segment from A to B. The lift here
		/// depends on A's height.
		/// </summary>
		public bool IsMoveBlocked(Vector3 positionA,Vector3 positionB)
		{
			int mask = GameLayer.BitScene | GameLayer.BitWall;
			Vector3 direction  = positionB - positionA ;
			Vector3 offset = Vector3.zero;
			if(positionA.y <= 0.1f )
			{
				offset = new Vector3(0f,0.2f,0f);
			}
			RaycastHit [] hits = Physics.RaycastAll(positionA + offset,direction.normalized,direction.magnitude,mask);
			if(hits != null && hits.Length > 0)
			{
				return true;
			}
			
			return false;
		}
		#endregion
		#region Item
		/// <summary>
		/// Ignores unknown ids and items that are no longer active.
		/// </summary>
		public void GetItem(int itemId, int index){
			GameItem item = GameLogic.Instance.GameItemManager.GetItem(itemId);
			if(item != null && item.isActive)
			{
				GetItem(item,index);
			}

		}
		/// <summary>
		/// Picking anything up ends spawn invulnerability, and the character is cast to Player for
		/// this. Weapons replace the melee or ranged slot. Heal points are consumed at once. Other
		/// items fill slot 0 or 1, and the item is hidden from the world and from the minimap.
		/// </summary>
		public void GetItem(GameItem item, int index)
		{

			if(isGod)
			{
				Player player = this as Player;
				//处于复活无敌状态时，拾取道具
				player.SetStartGod(false);
			}

			if(item.isWeapon)
			{
				Weapon weapon = item as Weapon;
				if(item.isMeleeWeapon)
				{
					m_weaponManager.ChangeMeleeWeapon(weapon);
					if(isLocalPlayer )
					{
						UISurvivalModeManager.Instance.SetMeleeItem(item.IconSprite);
						UISurvivalModeManager.Instance.SetMeleeDurability(m_weaponManager.CurrentMeleeWeapon.m_remainingAmmunition,m_weaponManager.CurrentMeleeWeapon.m_maxAmmunition);
					}
				}
				else
				{
					// The ranged icon is refreshed only when the weapon type changes or no ranged
					// weapon was held before.
					int preWeaponType = -1;
					if(m_weaponManager.CurrentRangedWeapon != null)
					{
						preWeaponType = (int)m_weaponManager.CurrentRangedWeapon.m_weaponType;
					}
					m_weaponManager.ChangeRangedWeapon(weapon);


					if(preWeaponType == -1 || preWeaponType != (int)m_weaponManager.CurrentRangedWeapon.m_weaponType)
					{
						if(isLocalPlayer )
						{
							UISurvivalModeManager.Instance.SetShootItem(item.IconSprite);
						}
					}
				}
				if(isLocalPlayer )
				{
					audioManager.PlayAudio("itemPickup");
				}
			}
			//特殊道具，直接生效
			else
			{
				// Heal points return early, so their minimap indicator is not hidden here.
				if(item.type == Defined.ItemType.HealPoint)
				{
					if(isLocalPlayer )
					{
						wsProtocalManager.Instance.SendRequest(Command.Type.UpdateHp, hpMax);
						audioManager.PlayAudio("itemUse");
					}
					PlayerEffect("LightGreen");
					if(GameLogic.Instance.player.healPointId == item.Id)
					{
						UISurvivalModeManager.Instance.DisableHealPointSlider();
					}
					GameLogic.Instance.GameItemManager.DeleteItem(item.Id);
					item.Dispose();
					item = null;
					return;
				}
				

				// An empty slot takes the item. A different item swaps out and the old one
				// reappears at the new item's spot. The same Id changes nothing. An index other
				// than 0 or 1 hides the item without storing it.
				if(index == 0)
				{
					if(currentItem[0] == null)
					{
						currentItem[0] = item;
						if(isLocalPlayer )
						{
							UISurvivalModeManager.Instance.SetItemIcon(0,item.Sprite);
						}
						
						
					}
					else if(item.Id != currentItem[0].Id)
					{
						// The previous item is placed where the picked-up one lay, so the player
						// effectively trades items on the spot.
						Vector3 currentItemPosition = item.GetTransform.position;
						currentItem[0].GetTransform.position = currentItemPosition;
						currentItem[0].isActive = true;
						currentItem[0].GetGameObject.SetActive(true);
						currentItem[0] = item;
						if(isLocalPlayer )
						{
							UISurvivalModeManager.Instance.SetItemIcon(0, item.Sprite);
						}
					}
				}
				else if(index == 1)
				{
					if(currentItem[1] == null)
					{
						currentItem[1] = item;
						if(isLocalPlayer )
						{
							UISurvivalModeManager.Instance.SetItemIcon(1,item.Sprite);
						}
						
						
					}
					else if(item.Id != currentItem[1].Id)
					{
						Vector3 currentItemPosition = item.GetTransform.position;
						currentItem[1].GetTransform.position = currentItemPosition;
						currentItem[1].isActive = true;
						currentItem[1].GetGameObject.SetActive(true);
						currentItem[1] = item;
						if(isLocalPlayer )
						{
							UISurvivalModeManager.Instance.SetItemIcon(1, item.Sprite);
						}
					}
				}
			    // This runs for every non-heal item, including one whose Id already matched the
			    // slot.
			    item.isActive = false;
				item.GetGameObject.SetActive(false);
				if(isLocalPlayer )
				{
					audioManager.PlayAudio("itemPickup");
				}
			}
			// Reached only by weapons and slot items, not by heal points.
			item.minimapIndicate.GetGameObject().SetActive(false);
		}

		/// <summary>
		/// Using an item also ends spawn invulnerability. An exception from the item's own UseItem
		/// is logged, and the item is still deleted and disposed, its slot cleared, and the UseItem
		/// state entered.
		/// </summary>
		public void UseItem(int index)
		{
			if(isGod)
			{
				Player player = this as Player;
				//处于复活无敌状态时，拾取道具
				player.SetStartGod(false);
			}

			// The selection is cleared before the alive and bounds checks, so it resets even when
			// nothing gets used.
			if(currentSelectItem == index)
			{
				currentSelectItem = -1;
			}
			if(!Alive()){
				return ;
			}
			if(index<0 || index>= currentItem.Length){
				Debug.Log("--------UseItem error!!! index : "  + index);
				return ;
			}
			if(currentItem[index] != null){
				
				// The item is used with this cast to Player.
				try{
					currentItem[index].UseItem(this as Player);
				}
				catch(Exception ex){
					Debug.LogError("Use item error!!! index: " + index + "  " + ex.ToString());
				}
				//disable ui icon in the end of this method
				GameLogic.Instance.GameItemManager.DeleteItem(currentItem[index].Id);
				currentItem[index].Dispose();
				currentItem[index] = null;

				if(isLocalPlayer )
				{
					UISurvivalModeManager.Instance.SetItemIcon(index, null);
					audioManager.PlayAudio("itemUse");
				}

				SwitchFSM(GetAIState("UseItem"));
			}
			else
			{
				if(isLocalPlayer )
				{
					UISurvivalModeManager.Instance.SetItemIcon(index, null);
				}
			}
		}

		/// <summary>
		/// A dead character cannot drop anything. An empty slot only clears the local icon.
		/// </summary>
		public void DropItem(int index)
		{
			if(!Alive()){
				return ;
			}
			if(currentItem[index] != null){
				// The item reappears 2 units ahead along the facing.
				Vector3 pos = GetTransform().position + FaceDirection.normalized * 2f;

				currentItem[index].GetTransform.position = pos;
				currentItem[index].isActive = true;
				currentItem[index].GetGameObject.SetActive(true);

				currentItem[index] = null;
				if(isLocalPlayer )
				{
					UISurvivalModeManager.Instance.SetItemIcon(index, null);
				}
				audioManager.PlayAudio("itemDrop");
			}
			else
			{
				if(isLocalPlayer )
				{
					UISurvivalModeManager.Instance.SetItemIcon(index, null);
				}
			}
		}

		#region item logic
		
		/// <summary>
		/// Swaps only when both slots are filled, then refreshes both icons for the local player.
		/// </summary>
		public void ChangeItem()
		{
			if(currentItem[0] == null || currentItem[1] == null)
			{
				return;
			}
			
			GameItem tempitem = currentItem[0];
			currentItem[0] = currentItem[1];
			currentItem[1] = tempitem;

			if(isLocalPlayer )
			{
				UISurvivalModeManager.Instance.SetItemIcon(0,currentItem[0].Sprite);
				UISurvivalModeManager.Instance.SetItemIcon(1,currentItem[1].Sprite);
			}
		}
		#endregion
		#endregion
		#region Delegate
		/// <summary>
		/// Signature for OnCharacterDeath, which OnDeath raises with true.
		/// </summary>
		public delegate void OnBooleanEvent(bool enable);
		#endregion
	}
}
