/*
 * Runs one battle scene as a Unity singleton. Awake looks up scene objects and, in Survival, turns
 * on the survival panels. Start builds the roster through Initialize (local test heroes offline,
 * or one Player per lobby entry online via PlayerJoin) and then enters the Game state. Every
 * frame, Update applies any pending NextState, keeps the camera on the local player, recomputes
 * team visibility outside Survival, and runs the flag or survival rules. allPlayer and m_teamData
 * form a shared registry: each uid put in a team list is also a key of allPlayer, and the view,
 * flag and bombing code looks characters up there by uid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TALTATOR
{
    public partial class GameLogic : MonoBehaviour
    {
        /// <summary>
        /// Phases of a battle. The GameState setter runs each phase's UI and audio changes on
        /// entry; Ready and GameOver have no entry actions.
        /// </summary>
        public enum State
        {
            Ready,         //准备
            Game,          //战斗
            Win,           //胜利
            Defeat,        //失败
            GameOver,      //游戏结束
            SelectHero,     //选择英雄
            Drawn,         //平局
        };

        /// <summary>
        /// How UpdateCamera moves the camera each frame. Default and Idle share LookAtTarget's
        /// value, so setting either gives the follow behaviour. LookAtPosition has no branch in
        /// UpdateCamera, so the camera is not moved in that state.
        /// </summary>
        public enum CameraStateType
        {
            LookAtTarget,   //看向目标
            LookAtPosition, //看向某个视点
            MoveToTarget,   //移动到目标
            MoveToPosition, //移动到某个视点
            Default = LookAtTarget,
            Idle = LookAtTarget,
        };

        //战斗状态
        private State m_gameState;
        /// <summary>
        /// The pending phase. Update copies it into GameState on the next frame, which runs the
        /// setter's entry actions. The setter also writes here, so the two fields match right after
        /// a direct assignment.
        /// </summary>
        private State m_netxState;

        /// <summary>
        /// Set in Awake and returned by Instance. Code that reads Instance before this Awake has
        /// run gets null.
        /// </summary>
        private static GameLogic m_instance;
        /// <summary>
        /// Team1 spawns at the red point and Team2 at the blue one. Both points stay unset in
        /// Survival. Offline, Initialize replaces the red point with PlayerSpawnPointAllian when
        /// that object exists.
        /// </summary>
        public static Transform s_playerSpawnPointRed;//玩家出生点
        public static Transform s_playerSpawnPointBlue;

        /// <summary>
        /// The wrapper object that UpdateCamera positions. The Camera on its Model child does the
        /// aiming and holds the field of view.
        /// </summary>
        private GameObject mainCamera;
        private Camera mainCameraModel;
        //玩家
        public Player player;

        private GameObject m_spawnPointBlock = null;

        /// <summary>
        /// Only created in Awake for Survival. In other modes GameItemManager returns null, so
        /// Initialize skips CreateTestItems.
        /// </summary>
        private GameItemManager m_itemManager;

        /// <summary>
        /// The bombing run last passed to SetBombingData. DoBombing reads these values when it
        /// fires after the warning delay.
        /// </summary>
        private float m_bombingRadius;
        private float m_bombingPosX;
        private float m_bombingPosZ;
        private int m_bombingWarningTime;
        private int m_bombingDamage;

        /// <summary>
        /// True from SetBombingData until DoBombing. While it is true, UpdateSurvivalMode checks
        /// whether the local player is inside the circle.
        /// </summary>
        private bool m_isBombing = false;
        /// <summary>
        /// A latch so the alert message and sound fire once per entry into the bombing circle. It
        /// is cleared when the player leaves the circle or the bomb drops.
        /// </summary>
        private bool m_isInBombingArea = false;

        /// <summary>
        /// uids currently shown to the local player. AddToViewList and RemoveFromViewList keep each
        /// listed Player's target arrow and minimap flag in step with this list.
        /// </summary>
        private List<string> m_viewList;                //视野列表
        private List<string> m_worlViewList;            //世界视野列表
        /// <summary>
        /// Maps each group to its member uids. Every uid here must also be a key of allPlayer,
        /// because UpdateTeamViewList indexes allPlayer with it and the indexer throws for a
        /// missing key.
        /// </summary>
        public Dictionary<Defined.GroupType, List<string>> m_teamData;    //队伍的人员
        /// <summary>
        /// For each group, the uids that at least one member of that group currently sees.
        /// UpdateTeamViewList rebuilds it each frame.
        /// </summary>
        private Dictionary<Defined.GroupType, List<string>> m_teamViewList; //队伍的视野(看到的人员)
        /// <summary>
        /// Every character in the battle, keyed by uid. PlayerJoin replaces the entry for a
        /// returning uid, and PlayerLeave leaves the entry in place.
        /// </summary>
        public Dictionary<string, Character> allPlayer;                   //所有玩家

        [HideInInspector]
        public int alivePlayerCount { get; set; }

        [HideInInspector]
        public int supplyWave { get; set; }

        #region UI控制
        public GameObject shootCancleButton;    //ui取消射击按钮
        public GameObject uiEasyTouch;          //easyTouch控制面板
        public GameObject uiWinPanel;           //赢了的面板
        public GameObject uiDefeatPanel;        //输了的面板
        public GameObject uiDrawnPanel;         //平局的面板
        public GameObject uiSurvivalPanel;      //生存模式的信息面板
        public GameObject bombingArea;
        [HideInInspector]
        public GameObject spreadArea;
        public GameObject uiMinimap;            //小地图
        #endregion

        [HideInInspector]
        private Transform flagBlue;
        [HideInInspector]
        private Transform flagRed;
        [HideInInspector]
        public string flagBlueOnPlayerId;
        [HideInInspector]
        public string flagRedOnPlayerId;
        [HideInInspector]
        public bool isFlagBlueInBase;
        [HideInInspector]
        public bool isFlagRedInBase;
        [HideInInspector]
        public SpriteRenderer putItemPreview;
        [HideInInspector]
        public bool showItemPreview;
        [HideInInspector]
        public bool changeItem;
        private EffectParticleControl m_bombingEffect;

        //战斗音效管理
        public AudioManager audioManager;

        /// <summary>
        /// Makes Update send TellServerToEnterGame only once in Survival. Start resets it.
        /// </summary>
        private bool m_bTellServerToGameStart;

        #region 航空空投点动态数据

        [HideInInspector]
        public float safeRangeSpeed;    //大小变化速度
        [HideInInspector]
        public float safeCenterSpeed;  //圆心变化速度
        [HideInInspector]
        public bool isRun;

        #endregion

        private Weapon m_currentPickupMelee;
        private Weapon m_currentPickupShoot;
        private GameItem m_currentPickupItem;
        private bool m_bHasChangeServerPlayer;

        // Use this for initialization
        private void Awake()
        {
            // Set first so that any lookup through Instance during the rest of scene startup finds
            // this object.
            m_instance = this;

            // Survival doesn't use these spawn points. Every other mode needs both
            // objects in the scene, or .transform throws.
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
            {
                GameObject playerSpawnPointRed = GameObject.Find("PlayerSpawnPointRed");
                s_playerSpawnPointRed = playerSpawnPointRed.transform;

                GameObject playerSpawnPointBlue = GameObject.Find("PlayerSpawnPointBlue");
                s_playerSpawnPointBlue = playerSpawnPointBlue.transform;
            }

            // Both lookups must succeed: UpdateCamera moves this camera, and Initialize uses it to
            // orient the item preview.
            mainCamera = GameObject.Find("GamePack/Main Camera");
            mainCameraModel = mainCamera.transform.Find("Model").gameObject.GetComponent<Camera>();

            audioManager = new AudioManager(GameObject.Find("GamePack"));

            m_spawnPointBlock = GameObject.Find("SpwnPointBlock");

            
            // UpdateSurvivalMode positions and scales this object to show the shrinking safe
            // circle.
            spreadArea = GameObject.Find("GamePack/spreadArea");

            // Built here, before Start runs Initialize, because Initialize and PlayerJoin fill
            // these collections.
            m_viewList = new List<string>();
            allPlayer = new Dictionary<string, Character>();
            m_teamData = new Dictionary<Defined.GroupType, List<string>>();
            m_teamViewList = new Dictionary<Defined.GroupType, List<string>>();

            // Survival shows the touch controls and its info panel at once. The bombing marker
            // stays hidden until SetBombingData places it.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                uiEasyTouch.SetActive(true);
                uiSurvivalPanel.SetActive(true);
                bombingArea.SetActive(false);

                m_itemManager = new GameItemManager();
            }
        }

        public static GameLogic Instance
        {
            get
            {
                return m_instance;
            }
        }

        void Start()
        {
            isRun = false;
            // Initialize must run before the state change, since the Game entry actions and later
            // frames assume the roster and local player already exist.
            Initialize();

            if (Util.s_offlineMode)
            {
                // Assignment runs right to left. The GameState setter fires the Game entry actions
                // first, then NextState gets the same value, so Update sees no pending change.
                NextState = GameState = State.Game;
            }
            else
            {
                NextState = GameState = State.Game;
            }

            m_bTellServerToGameStart = false;

            // Resets the server frame counter for the new battle.
            DataCenter.State().serverFrameNum = 0;

            // Flag mode spawns both flags at their bases, marks them as uncarried and at home, and
            // hooks up the local team's scoring zone.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Flag)
            {
                GameObject flagBlueObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Objects/FlagBlue"));
                GameObject flagRedObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Objects/FlagRed"));
                flagBlue = flagBlueObj.transform;
                flagRed = flagRedObj.transform;

                GameObject basePointBlue = GameObject.Find("BlueBasePoint");
                flagBlueBasePoint = basePointBlue.transform.position;
                flagBlue.position = flagBlueBasePoint;

                GameObject basePointRed = GameObject.Find("RedBasePoint");
                flagRedBasePoint = basePointRed.transform.position;
                flagRed.position = flagRedBasePoint;

                GameObject2DLookAtCamera flagBlueLook = flagBlue.gameObject.GetComponent<GameObject2DLookAtCamera>();
                // Only the blue flag is mirrored, so the two flag sprites face opposite ways.
                flagBlueLook.isFlipX = true;

                flagBlueOnPlayerId = string.Empty;
                flagRedOnPlayerId = string.Empty;
                isFlagBlueInBase = true;
                isFlagRedInBase = true;

                // Needs the local player set by Initialize, because it reads that player's group.
                TargetArrowManager.Instance.CreateFlagArrow(player.groupType);

                GameObject baseAreaRed = GameObject.Find("BaseAreaRed");
                GameObject baseAreaBlue = GameObject.Find("BaseAreaBlue");

                // Team1 scores in the red base area and Team2 in the blue one. The other team's
                // zone is switched off, so entering it does nothing.
                if (player.groupType == Defined.GroupType.Team1)
                {
                    baseAreaBlue.SetActive(false);
                    TriggerEvent trigger = baseAreaRed.GetComponent<TriggerEvent>();
                    trigger.onEventTriigerEnter = TriggerTakeFlagToBase;
                }
                else
                {
                    baseAreaRed.SetActive(false);
                    TriggerEvent trigger = baseAreaBlue.GetComponent<TriggerEvent>();
                    trigger.onEventTriigerEnter = TriggerTakeFlagToBase;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Applies any NextState requested since the last frame through the setter, so entry
            // actions run on the frame after the request.
            if (GameState != NextState)
            {
                GameState = NextState;
            }

            isRun = true;
            // Nothing below runs until a local player exists. Online, that is the PlayerJoin whose
            // uid matches the saved UUID.
            if (player != null)
            {
                UpdateCamera(Time.deltaTime);

                if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
                {
                    UpdateTeamViewList();
                }

                if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Flag)
                {
                    UpdateFlagMode();
                }
                else if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    // Tells the server, once and on the first frame that has a local player, that
                    // this client has entered the game.
                    if (!m_bTellServerToGameStart)
                    {
                        m_bTellServerToGameStart = true;
                        wsProtocalManager.Instance.SendRequest(Command.Type.TellServerToEnterGame);
                    }

                    UpdateSurvivalMode();

                    if (this.showItemPreview)
                    {
                        // Places the preview two units along the player's facing. Example: a
                        // player at the origin facing (3,0,4) puts the preview at (1.2,0,1.6).
                        putItemPreview.transform.position = GameLogic.Instance.player.GetTransform().position + GameLogic.Instance.player.FaceDirection.normalized * 2f;
                        putItemPreview.gameObject.SetActive(true);
                    }
                }
            }
        }

        private void Initialize()
        {
            // 999 marks that no shrink is in progress. UpdateSurvivalMode ignores the safe circle
            // until something else writes a different value.
            DataCenter.State().survivalLastSafeRange = 999f;

            // Offline builds a local test match; online builds one Player per lobby entry.
            if (Util.s_offlineMode)
            {
                int roleIndex = DataCenter.State().selectHeroIndex;
                DataConf.Conf_RoleData roleData = DataCenter.Conf().GetConfHeroData(roleIndex);

                // The hero index is cast straight to PlayerType, so it must match a PlayerType
                // value.
                player = CharacterBuilder.CreatePlayer((Defined.PlayerType)roleIndex);
                player.roleIndex = roleIndex;
                player.isLocalPlayer = true;
                player.modelName = roleData.modelFileName;
                player.name = roleData.name;

                //创建主角
                GameObject mainPlayer = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/" + roleData.modelFileName));
                player.Initialize(mainPlayer);
                player.SetGameData(roleData);

                player.SwitchFSM(player.GetAIState("Idle"));
                // Com is the layer for Team1 and, in Survival, for every character. DoBombing only
                // hits this layer.
                player.Layer = (int)Defined.ZoneLayerType.Com;

                if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    // Survival starts the hero at the origin and gives it the audio listener.
                    // Other modes use the red spawn point and make sure a CharacterInput is
                    // attached.
                    player.spawnPosition = player.GetTransform().position = Vector3.zero;
                    player.GetGameObject().AddComponent<AudioListener>();

                    GameObject bombEffect = BattleBufferManager.Instance.CreateEffectBufferByIndex((int)ModelResourceType.Bullet_Bomb, -1);
                }
                else
                {
                    player.spawnPosition = player.GetTransform().position = s_playerSpawnPointRed.position;
                    CharacterInput mainInput = player.GetGameObject().GetComponent<CharacterInput>();
                    if (null == mainInput)
                    {
                        mainInput = player.GetGameObject().AddComponent<CharacterInput>();
                    }
                }

                // The local hero starts in the start-invulnerable state; the mates below are
                // created with false.
                player.SetStartGod(true);

                UIHpBarManager.Instance.CreateHpBar(player, true);
                UIHpBarManager.Instance.CreateMpBar(player);
                TargetArrowManager.Instance.CreateTargetArrow(player, true);

                if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    GameObject faceIndicatePrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/faceIndicate"));
                    faceIndicatePrefab.transform.SetParent(player.GetTransform());
                    faceIndicatePrefab.transform.localPosition = Vector3.zero;
                    FaceIndicate faceIndicate = faceIndicatePrefab.AddComponent<FaceIndicate>();
                    faceIndicate.Character = player;
                    player.faceIndicate = faceIndicatePrefab;
                }

                // Fixed test uids: the hero is "000" on Team1, the mates are "1110" to "1112" on
                // Team2, and the optional ally is "222" on Team1.
                player.uid = "000";
                player.groupType = Defined.GroupType.Team1;

                // Added to both m_teamData and allPlayer so UpdateTeamViewList can resolve the
                // uid.
                AddToTeamData(Defined.GroupType.Team1, player.uid);
                if (!allPlayer.ContainsKey(player.uid))
                {
                    allPlayer.Add(player.uid, player);
                }

                //创建队友
                for (int i = 0; i < 3; i++)
                {
                    // Three mates share the hero's role. In Survival they stand at x = 0, 2 and 4
                    // on the hero's layer. Otherwise they spawn within two units of the blue point
                    // on the Sec layer, which puts them on the Team2 side for
                    // isTargetInTeamViewList and outside DoBombing's layer mask.
                    Player mate = CharacterBuilder.CreatePlayer((Defined.PlayerType)roleIndex);
                    mate.roleIndex = roleIndex;
                    mate.modelName = roleData.modelFileName;
                    mate.name = roleData.name;

                    GameObject matePrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/" + roleData.modelFileName));
                    mate.Initialize(matePrefab);
                    mate.SetGameData(roleData);
                    mate.shieldValue = 50;
                    if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                    {
                        mate.GetTransform().position = Vector3.zero + new Vector3(i * 2f, 0f, 0f);
                    }
                    else
                    {
                        mate.spawnPosition = mate.GetTransform().position = s_playerSpawnPointBlue.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0f, UnityEngine.Random.Range(-2f, 2f));
                    }
                    mate.SwitchFSM(mate.GetAIState("Idle"));
                    if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                    {
                        mate.Layer = (int)Defined.ZoneLayerType.Com;
                    }
                    else
                    {
                        mate.Layer = (int)Defined.ZoneLayerType.Sec;
                    }
                    mate.FaceToDirection(Vector3.left);
                    // Mates are not AI-driven; the ally created below is.
                    mate.aiControl = false;

                    UIHpBarManager.Instance.CreateHpBar(mate, false);
                    UIHpBarManager.Instance.CreateMpBar(mate);
                    TargetArrowManager.Instance.CreateTargetArrow(mate, false);
                    if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                    {
                        GameObject faceIndicatePrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/faceIndicate"));
                        faceIndicatePrefab.transform.SetParent(mate.GetTransform());
                        faceIndicatePrefab.transform.localPosition = Vector3.zero;
                        FaceIndicate faceIndicate = faceIndicatePrefab.AddComponent<FaceIndicate>();
                        faceIndicate.Character = mate;
                        mate.faceIndicate = faceIndicatePrefab;
                    }

                    mate.uid = "111" + i;
                    mate.groupType = Defined.GroupType.Team2;

                    AddToTeamData(Defined.GroupType.Team2, mate.uid);
                    if (!allPlayer.ContainsKey(mate.uid))
                    {
                        allPlayer.Add(mate.uid, mate);
                    }
                    mate.SetStartGod(false);
                }

                // The ally is created only when the scene has a PlayerSpawnPointAllian object.
                GameObject alianPoint = GameObject.Find("PlayerSpawnPointAllian");
                if (alianPoint != null)
                {
                    // Replaces the red spawn point for the rest of the battle, so any later use of
                    // s_playerSpawnPointRed gets the ally's point.
                    s_playerSpawnPointRed = alianPoint.transform;
                    Player alian = CharacterBuilder.CreatePlayer((Defined.PlayerType)roleIndex);
                    alian.roleIndex = roleIndex;
                    alian.modelName = roleData.modelFileName;
                    alian.name = roleData.name;

                    GameObject alianPrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/" + roleData.modelFileName));
                    alian.Initialize(alianPrefab);
                    alian.SetGameData(roleData);
                    alian.spawnPosition = alian.GetTransform().position = alianPoint.transform.position;
                    alian.SwitchFSM(alian.GetAIState("Idle"));
                    alian.Layer = (int)Defined.ZoneLayerType.Com;
                    alian.FaceToDirection(Vector3.left);
                    alian.aiControl = true;

                    UIHpBarManager.Instance.CreateHpBar(alian, true);
                    UIHpBarManager.Instance.CreateMpBar(alian);
                    TargetArrowManager.Instance.CreateTargetArrow(alian, true);

                    alian.uid = "222";
                    alian.groupType = Defined.GroupType.Team1;

                    AddToTeamData(Defined.GroupType.Team1, alian.uid);
                    if (!allPlayer.ContainsKey(alian.uid))
                    {
                        allPlayer.Add(alian.uid, alian);
                    }
                }

                if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    // The preview sprite uses the ghost shader in yellow at 30% alpha. It is
                    // turned to face the same way as the camera and hidden until Update shows it.
                    GameObject go = GameObject.Instantiate<GameObject>(new GameObject());
                    go.name = "item preview";
                    putItemPreview = go.AddComponent<SpriteRenderer>();
                    putItemPreview.sortingLayerName = "actor";
                    putItemPreview.material = new Material(Shader.Find("Spine/Special/SkeletonGhost"));
                    putItemPreview.material.SetColor("_Color", new Color(1, 1, 0, 0.3f));
                    putItemPreview.transform.forward = GetCamera().transform.forward;
                    go.SetActive(false);
                }
            }
            else
            {
                LobbyPlayerData tmpPlayerData;
                // PlayerJoin sets player for the entry whose uid matches the saved UUID, and
                // counts each join in alivePlayerCount.
                foreach(KeyValuePair<string, LobbyPlayerData> item in DataCenter.State().lobbyAllPlayer)
                {
                    tmpPlayerData = item.Value;
                    PlayerJoin(tmpPlayerData);
                }

                if(DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    // Runs after all joins, so both counts cover every lobby entry.
                    UISurvivalModeManager.Instance.UpdatePersonInfo(alivePlayerCount, allPlayer.Count);

                    GameObject go = GameObject.Instantiate<GameObject>(new GameObject());
                    go.name = "item preview";
                    putItemPreview = go.AddComponent<SpriteRenderer>();
                    putItemPreview.sortingLayerName = "actor";
                    putItemPreview.material = new Material(Shader.Find("Spine/Special/SkeletonGhost"));
                    putItemPreview.material.SetColor("_Color", new Color(1, 1, 0, 0.3f));
                    putItemPreview.transform.forward = GetCamera().transform.forward;
                    go.SetActive(false);

                    // Buffers bomb effects that DoBombing later plays.
                    GameObject bombEffect = BattleBufferManager.Instance.CreateEffectBufferByIndex((int)ModelResourceType.Bullet_Bomb, 10);

                    // Starts the periodic property exchange that StateToWin stops.
                    wsProtocalManager.Instance.StartUpdateGameProperty();
                }
            }
            // Non-null only in Survival, where Awake created the manager.
            if (this.GameItemManager != null)
            {
                this.GameItemManager.CreateTestItems();
            }
            // The shoot-cancel button starts hidden in every mode.
            shootCancleButton.SetActive(false);
            BattleBufferManager.Instance.CreateEffectBufferByIndex((int)ModelResourceType.Bullet_IcicleHit, 5);
        }

        /// <summary>
        /// Returns the wrapper object that UpdateCamera moves.
        /// </summary>
        public GameObject GetCameraWrap()
        {
            return mainCamera;
        }


        /// <summary>
        /// Returns the Camera that looks at the player and holds the field of view.
        /// </summary>
        public Camera GetCamera()
        {
            return mainCameraModel;
        }

        #region 相机管理

        public CameraStateType CameraState
        {
            get { return m_cameraState; }
            set { m_cameraState = value; }
        }

        public Vector3 CameraMovePosition
        {
            get { return m_cameraMovePosition; }
            set { m_cameraMovePosition = value; }
        }

        public Transform CameraMoveTarget
        {
            get { return m_cameraMoveTarget; }
            set { m_cameraMoveTarget = value; }
        }

        /// <summary>
        /// Places the camera wrapper at a fixed offset above and behind a point: up by
        /// CAMERA_OFFSET_DIS·sin(angle) and back along z by CAMERA_OFFSET_DIS·cos(angle). Example:
        /// with distance 10 and angle 30°, a player at (4,0,6) puts the camera at (4,5,-2.66).
        /// </summary>
        private void UpdateCamera(float deltaTime)
        {
            switch (CameraState)
            {
                // Snaps to the offset every frame and aims the model at the player. This needs the
                // local player, which Update checks before calling.
                case CameraStateType.LookAtTarget:
                    {
                        Vector3 cameraPosition = new Vector3(player.GetTransform().position.x,
                            player.GetTransform().position.y + Defined.CAMERA_OFFSET_DIS * Mathf.Sin(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad),
                            player.GetTransform().position.z - Defined.CAMERA_OFFSET_DIS * Mathf.Cos(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad));

                        mainCamera.transform.position = cameraPosition;
                        mainCameraModel.transform.LookAt(player.GetTransform());
                        mainCameraModel.fieldOfView = Defined.CAMERA_FOV;
                    }
                    break;
                // Glides at 15 units per second toward the offset point and stops within 0.5
                // units, staying in this state until other code changes it. Example: 3 units away
                // with deltaTime 0.02, each frame moves 0.3 units, so it settles after nine
                // frames.
                case CameraStateType.MoveToPosition:
                    {
                        Vector3 desCameraPosition = new Vector3(CameraMovePosition.x,
                           CameraMovePosition.y + Defined.CAMERA_OFFSET_DIS * Mathf.Sin(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad),
                           CameraMovePosition.z - Defined.CAMERA_OFFSET_DIS * Mathf.Cos(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad));

                        Vector3 direction = desCameraPosition - mainCamera.transform.position;
                        // Compares squared lengths to avoid a square root; 0.25 is a radius of 0.5
                        // units.
                        if (direction.sqrMagnitude < 0.5f * 0.5f)
                        {
                        }
                        else
                        {
                            mainCamera.transform.Translate(direction.normalized * 15f * deltaTime, Space.World);
                        }

                    }
                    break;
                // The same glide, but it follows a moving Transform and switches back to
                // LookAtTarget on arrival. CameraMoveTarget must be set before entering this
                // state.
                case CameraStateType.MoveToTarget:
                    {
                        Vector3 desCameraPosition = new Vector3(CameraMoveTarget.position.x,
                           CameraMoveTarget.position.y + Defined.CAMERA_OFFSET_DIS * Mathf.Sin(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad),
                           CameraMoveTarget.position.z - Defined.CAMERA_OFFSET_DIS * Mathf.Cos(Defined.CAMERA_OFFSET_ANGLE * Mathf.Deg2Rad));
                        Vector3 direction = desCameraPosition - mainCamera.transform.position;
                        if (direction.sqrMagnitude < 0.5f * 0.5f)
                        {
                            CameraState = CameraStateType.LookAtTarget;
                        }
                        else
                        {
                            mainCamera.transform.Translate(direction.normalized * 15f * deltaTime, Space.World);
                        }
                    }
                    break;
            }
        }
        private CameraStateType m_cameraState;
        private Transform m_cameraMoveTarget;
        #endregion

        /// <summary>
        /// Setting the current value does nothing, so entry actions run once per change. A new
        /// value is written to both fields, and the switch then shows that phase's panels, touch
        /// controls and audio.
        /// </summary>
        public State GameState
        {
            get { return m_gameState; }
            set
            {
                if (m_gameState == value)
                    return;
                m_gameState = m_netxState = value;

                switch (m_gameState)
                {

                    case State.Ready:
                        break;
                    case State.Game:
                        {
                            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                                uiSurvivalPanel.SetActive(true);
                            uiEasyTouch.SetActive(true);
                        }
                        break;
                    // Win and Defeat stop the danger sound, hide the survival panel, play the
                    // result sound, trigger the local player's result dialog, and replace the
                    // touch controls with the result panel. Both need the local player and
                    // audioManager.
                    case State.Win:
                        {
                            audioManager.StopAudio("danger");
                            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                            {
                                uiSurvivalPanel.SetActive(false);
                            }
                            audioManager.PlayAudio("win");
                            player.dialogManager.SetDialogEnable(Defined.DialogType.GameWin);

                            uiEasyTouch.SetActive(false);
                            uiWinPanel.SetActive(true);
                        }
                        break;
                    case State.Defeat:
                        {
                            audioManager.StopAudio("danger");
                            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                            {
                                uiSurvivalPanel.SetActive(false);
                            }
                            audioManager.PlayAudio("failed");
                            player.dialogManager.SetDialogEnable(Defined.DialogType.GameFailed);

                            uiEasyTouch.SetActive(false);
                            uiDefeatPanel.SetActive(true);
                        }
                        break;
                    case State.Drawn:
                        {
                            Instance.uiEasyTouch.SetActive(false);
                            uiDrawnPanel.SetActive(true);
                        }
                        break;
                    case State.SelectHero:
                        {
                            Instance.uiEasyTouch.SetActive(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Requests a phase change without running its entry actions; Update applies it on the next
        /// frame.
        /// </summary>
        public State NextState
        {
            get { return m_netxState; }
            set { m_netxState = value; }
        }

        /// <summary>
        /// Adds a uid once; for a Player it also shows the target arrow and the minimap marker. The
        /// uid must be in allPlayer, because the indexer throws for an unknown key.
        /// </summary>
        public void AddToViewList(string targetUid)
        {
            if (!m_viewList.Contains(targetUid))
            {
                Character target = allPlayer[targetUid];
                if (target.objectType == ObjectType.Player)
                {
                    Player temp = (Player)target;
                    temp.targetArrow.SetActive(true);
                    temp.visableOnMinimap = true;
                }
                m_viewList.Add(targetUid);
            }
        }

        /// <summary>
        /// The inverse of AddToViewList: it hides the arrow and marker only when the uid was
        /// listed.
        /// </summary>
        public void RemoveFromViewList(string targetUid)
        {
            if (m_viewList.Contains(targetUid))
            {
                Character target = allPlayer[targetUid];
                if (target.objectType == ObjectType.Player)
                {
                    Player temp = (Player)target;
                    temp.targetArrow.SetActive(false);
                    temp.visableOnMinimap = false;
                }
                m_viewList.Remove(targetUid);
            }
        }

        public bool isTargetInViewList(string targetUid)
        {
            return m_viewList.Contains(targetUid);
        }

        /// <summary>
        /// Creates the group's list on first use and never stores a uid twice in it.
        /// </summary>
        public void AddToTeamViewList(Defined.GroupType groupType, string targetUid)
        {
            if (m_teamViewList.ContainsKey(groupType))
            {
                if (!m_teamViewList[groupType].Contains(targetUid))
                {
                    m_teamViewList[groupType].Add(targetUid);
                }
            }
            else
            {
                List<string> list = new List<string>();
                list.Add(targetUid);
                m_teamViewList.Add(groupType, list);
            }
        }

        /// <summary>
        /// Absent groups or uids are ignored.
        /// </summary>
        public void RemoveFromTeamViewList(Defined.GroupType groupType, string targetUid)
        {
            if (m_teamViewList.ContainsKey(groupType))
            {
                if (m_teamViewList[groupType].Contains(targetUid))
                {
                    m_teamViewList[groupType].Remove(targetUid);
                }
            }
        }

        /// <summary>
        /// Takes the viewer's group from its layer, not from groupType: Com maps to Team1 and any
        /// other layer to Team2. So a Sec-layer character is checked against Team2's list. Returns
        /// false when that group has no list yet.
        /// </summary>
        public bool isTargetInTeamViewList(Character source, string targetUid)
        {
            Defined.GroupType sourceGroupType = source.Layer == (int)Defined.ZoneLayerType.Com ? Defined.GroupType.Team1 : Defined.GroupType.Team2;
            if (m_teamViewList.ContainsKey(sourceGroupType))
            {
                return m_teamViewList[sourceGroupType].Contains(targetUid);
            }
            return false;
        }

        /// <summary>
        /// Same add-once rule as AddToTeamViewList, applied to team membership.
        /// </summary>
        public void AddToTeamData(Defined.GroupType groupType, string targetUid)
        {
            if (m_teamData.ContainsKey(groupType))
            {
                if (!m_teamData[groupType].Contains(targetUid))
                {
                    m_teamData[groupType].Add(targetUid);
                }
            }
            else
            {
                List<string> list = new List<string>();
                list.Add(targetUid);
                m_teamData.Add(groupType, list);
            }
        }

        public void RemoveFromTeamData(Defined.GroupType groupType, string targetUid)
        {
            if (m_teamData.ContainsKey(groupType))
            {
                if (m_teamData[groupType].Contains(targetUid))
                {
                    m_teamData[groupType].Remove(targetUid);
                }
            }
        }

        /// <summary>
        /// Keeps the first character registered under a uid, whereas PlayerJoin overwrites.
        /// </summary>
        public void AddToAllPlayer(Character character)
        {
            if (!allPlayer.ContainsKey(character.uid))
            {
                allPlayer.Add(character.uid, character);
            }
        }

        public void RemoveFromAllPlayer(Character character)
        {
            if (allPlayer.ContainsKey(character.uid))
            {
                allPlayer.Remove(character.uid);
            }
        }

        /// <summary>
        /// For each character A and each other group G, A counts as seen by G when some member B of
        /// G shares A's grassID and stands within 10 units (squared distance ≤ 100). If seen, B
        /// gets its minimap marker and arrow shown, and A joins G's view list. If unseen, A's
        /// marker and arrow are hidden and A leaves G's list.
        /// </summary>
        public void UpdateTeamViewList()
        {
            foreach (Defined.GroupType key in m_teamData.Keys)
            {
                for (int i = 0, j = m_teamData[key].Count; i < j; i++)
                {
                    string uid = m_teamData[key][i];
                    Character tmpCharacter = allPlayer[uid];
                    foreach (Defined.GroupType key2 in m_teamData.Keys)
                    {
                        // Outside Survival a group is not tested against itself, so only other
                        // groups can reveal a character.
                        if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival)
                        {
                            if (key == key2)
                                continue;
                        }
                        bool inView = false;//标示自己是否有被看到
                        foreach (string uid2 in m_teamData[key2])
                        {
                            Character tmpCharacter2 = allPlayer[uid2];
                            // Characters in different grass areas never see each other, whatever
                            // the distance.
                            if (tmpCharacter.grassID != tmpCharacter2.grassID)
                                continue;
                            float diff = (tmpCharacter2.GetTransform().position - tmpCharacter.GetTransform().position).sqrMagnitude;
                            // Example: B is 6 units along x and 8 along z from A, giving 36 + 64 =
                            // 100. That is exactly the limit, so A counts as seen.
                            if (diff <= 100f)
                            {
                                inView = true;
                                tmpCharacter2.visableOnMinimap = true;

                                //队内共享视野
                                if (tmpCharacter2.objectType == ObjectType.Player)
                                {
                                    Player tmpPlayer = (Player)tmpCharacter2;
                                    tmpPlayer.targetArrow.SetActive(true);
                                }
                                AddToTeamViewList(key2, uid);
                                // One viewer is enough, so the search through G stops here.
                                break;
                            }
                        }
                        if (!inView)
                        {
                            Character tmpCharacter2 = allPlayer[uid];

                            tmpCharacter2.visableOnMinimap = false;

                            //队内共享视野
                            if (tmpCharacter2.objectType == ObjectType.Player)
                            {
                                Player tmpPlayer = (Player)tmpCharacter2;
                                tmpPlayer.targetArrow.SetActive(false);
                            }
                            RemoveFromTeamViewList(key2, uid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a flag to the carrier at its flagPoint: a Team2 carrier takes the red flag, a
        /// Team1 carrier the blue one. It records the carrier, clears the flag's at-base state and
        /// sets that team's pickup count from times. The message is green for the local player's
        /// team and red otherwise.
        /// </summary>
        public void PickupFlag(string uid, int times)
        {
            Player player2 = allPlayer[uid] as Player;

            // Hides the pickup button at once for the local player.
            if (uid == this.player.uid)
            {
                UIFlagModeManager.Instance.DisablePickupButton();
            }

            if (player2.groupType == Defined.GroupType.Team2)
            {
                flagRed.SetParent(player2.GetTransform(), false);
                flagRed.localPosition = player2.flagPoint.localPosition;
                flagRedOnPlayerId = uid;
                isFlagRedInBase = false;
                GameObject2DLookAtCamera flagLook = flagRed.gameObject.GetComponent<GameObject2DLookAtCamera>();
                flagLook.SetDependObject(player2);
                flagLook.activeObj = true;
                UIFlagModeManager.Instance.SetTeam2PickupTimes(times);
            }
            else
            {
                flagBlue.SetParent(player2.GetTransform(), false);
                flagBlue.localPosition = player2.flagPoint.localPosition;
                flagBlueOnPlayerId = uid;
                isFlagBlueInBase = false;
                GameObject2DLookAtCamera flagLook = flagBlue.gameObject.GetComponent<GameObject2DLookAtCamera>();
                flagLook.SetDependObject(player2);
                flagLook.activeObj = true;
                UIFlagModeManager.Instance.SetTeam1PickupTimes(times);
            }

            DataConf.Conf_RoleData confData = DataCenter.Conf().GetConfHeroData(player2.roleIndex);
            // Slows the carrier by 30% of its configured base speed; a base of 5 takes 1.5 off.
            // PutdownFlag and TakeFlagToBase add the same amount back.
            player2.MoveSpeed = player2.MoveSpeed - confData.moveSpeed * 0.3f;

            // Online the uid must be present in lobbyAllPlayer; the offline uids are not, so offline the hero's name is shown.
            string playerName = Util.s_offlineMode ? player2.name : DataCenter.State().lobbyAllPlayer[uid].userName;
            if (player2.groupType == player.groupType)
            {
                UIShowMessageBox.Instance.ShowMessage(playerName + " grab the flag.", Color.green);
            }
            else
            {
                UIShowMessageBox.Instance.ShowMessage(playerName + " grab the flag.", Color.red);
            }
            
        }

        /// <summary>
        /// Drops the flag at the carrier's position, but only when uid is the recorded carrier of
        /// that team's flag; for anyone else only the button changes. The flag stays marked as away
        /// from base, so a putback or a new pickup can follow.
        /// </summary>
        public void PutdownFlag(string uid)
        {
            Player player2 = allPlayer[uid] as Player;
            if (uid == this.player.uid)
            {
                UIFlagModeManager.Instance.DisablePutdownButton();
            }

            if (player2.groupType == Defined.GroupType.Team2)
            {
                if (flagRedOnPlayerId == uid)
                {
                    DataConf.Conf_RoleData confData = DataCenter.Conf().GetConfHeroData(player2.roleIndex);
                    // Restores the 30% taken off in PickupFlag.
                    player2.MoveSpeed = player2.MoveSpeed + confData.moveSpeed * 0.3f;

                    flagRed.SetParent(null);
                    flagRed.position = player2.GetTransform().position;
                    flagRedOnPlayerId = string.Empty;
                    GameObject2DLookAtCamera flagLook = flagRed.gameObject.GetComponent<GameObject2DLookAtCamera>();
                    flagLook.activeObj = false;
                    flagLook.SetDependObject(null);
                }
            }
            else
            {
                if (flagBlueOnPlayerId == uid)
                {
                    DataConf.Conf_RoleData confData = DataCenter.Conf().GetConfHeroData(player2.roleIndex);
                    player2.MoveSpeed = player2.MoveSpeed + confData.moveSpeed * 0.3f;

                    flagBlue.SetParent(null);
                    flagBlue.position = player2.GetTransform().position;
                    flagBlueOnPlayerId = string.Empty;
                    GameObject2DLookAtCamera flagLook = flagBlue.gameObject.GetComponent<GameObject2DLookAtCamera>();
                    flagLook.activeObj = false;
                    flagLook.SetDependObject(null);
                }
            }
        }

        /// <summary>
        /// Returns the other team's flag home: a Team2 player resets the blue flag and a Team1
        /// player the red one, but only while nobody carries it. The message is shown in either
        /// case.
        /// </summary>
        public void PutbackFlag(string uid)
        {
            // This local variable hides the player field; this.player below refers to the local
            // player.
            Character player = allPlayer[uid];
            if (player.groupType == Defined.GroupType.Team2)
            {
                if (flagBlueOnPlayerId == string.Empty)
                {
                    flagBlue.transform.position = flagBlueBasePoint;
                    isFlagBlueInBase = true;
                }
            }
            else
            {
                if (flagRedOnPlayerId == string.Empty)
                {
                    flagRed.transform.position = flagRedBasePoint;
                    isFlagRedInBase = true;
                }
            }

            string playerName = Util.s_offlineMode ? player.name : DataCenter.State().lobbyAllPlayer[uid].userName;
            if (player.groupType == this.player.groupType)
            {
                UIShowMessageBox.Instance.ShowMessage(playerName + " put flag in our base", Color.green);
            }
            else
            {
                UIShowMessageBox.Instance.ShowMessage(playerName + " put flag in their base", Color.red);
            }
        }

        /// <summary>
        /// Scores a capture. It sets the scoring team's total to score, detaches the carried flag,
        /// moves it to its base and marks it at home, then gives the carrier back 30% of its
        /// configured speed. Team2 captures move the red flag, Team1 captures the blue one.
        /// </summary>
        public void TakeFlagToBase(string uid, int score)
        {
            Character player = allPlayer[uid];
            if (player.groupType == Defined.GroupType.Team2)
            {
                UIFlagModeManager.Instance.SetTeam2Score(score);
                flagRed.transform.SetParent(null);
                flagRed.transform.position = flagRedBasePoint;
                flagRedOnPlayerId = string.Empty;
                isFlagRedInBase = true;
            }
            else
            {
                UIFlagModeManager.Instance.SetTeam1Score(score);
                flagBlue.transform.SetParent(null);
                flagBlue.transform.position = flagBlueBasePoint;
                flagBlueOnPlayerId = string.Empty;
                isFlagBlueInBase = true;
            }

            DataConf.Conf_RoleData confData = DataCenter.Conf().GetConfHeroData(player.roleIndex);
            player.MoveSpeed = player.MoveSpeed + confData.moveSpeed * 0.3f;

            string playerName = Util.s_offlineMode ? player.name : DataCenter.State().lobbyAllPlayer[uid].userName;
            if (player.groupType == this.player.groupType)
            {
                UIShowMessageBox.Instance.ShowMessage("we got the flag by " + playerName, Color.green);
            }
            else
            {
                UIShowMessageBox.Instance.ShowMessage("we lost the flag by " + playerName, Color.red);
            }
        }

        /// <summary>
        /// Each frame, shows or hides the local player's three flag buttons. For a Team2 player:
        /// pickup when the red flag is free and within 2 units, putback when the blue flag is
        /// neither home nor carried and within 2 units, putdown while carrying red. Team1 mirrors
        /// this with the colours swapped. A dead player's buttons are left as they are.
        /// </summary>
        private void UpdateFlagMode()
        {
            if (!this.player.Alive())
                return;

            if (player.groupType == Defined.GroupType.Team2)
            {
                if (flagRedOnPlayerId == string.Empty)
                {
                    float diff = (flagRed.position - player.GetTransform().position).sqrMagnitude;
                    // Squared distance against 4 means 2 units. Example: 1.5 units gives 2.25 and
                    // shows the button; 2.1 units gives 4.41 and hides it.
                    if (diff <= 4f)
                    {
                        UIFlagModeManager.Instance.ShowPickupButton();
                    }
                    else
                    {
                        UIFlagModeManager.Instance.DisablePickupButton();
                    }
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePickupButton();
                }

                if (!isFlagBlueInBase && flagBlueOnPlayerId == string.Empty)
                {
                    float diff = (flagBlue.position - player.GetTransform().position).sqrMagnitude;
                    if (diff <= 4f)
                    {
                        UIFlagModeManager.Instance.ShowPutbackButton();
                    }
                    else
                    {
                        UIFlagModeManager.Instance.DisablePutbackButton();
                    }
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePutbackButton();
                }

                if (flagRedOnPlayerId == player.uid)
                {
                    UIFlagModeManager.Instance.ShowPutdownButton();
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePutdownButton();
                }

            }
            else if (player.groupType == Defined.GroupType.Team1)
            {
                if (flagBlueOnPlayerId == string.Empty)
                {
                    float diff = (flagBlue.position - player.GetTransform().position).sqrMagnitude;
                    if (diff <= 4f)
                    {
                        UIFlagModeManager.Instance.ShowPickupButton();
                    }
                    else
                    {
                        UIFlagModeManager.Instance.DisablePickupButton();
                    }
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePickupButton();
                }

                if (!isFlagRedInBase && flagRedOnPlayerId == string.Empty)
                {
                    float diff = (flagRed.position - player.GetTransform().position).sqrMagnitude;
                    if (diff <= 4f)
                    {
                        UIFlagModeManager.Instance.ShowPutbackButton();
                    }
                    else
                    {
                        UIFlagModeManager.Instance.DisablePutbackButton();
                    }
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePutbackButton();
                }

                if (flagBlueOnPlayerId == player.uid)
                {
                    UIFlagModeManager.Instance.ShowPutdownButton();
                }
                else
                {
                    UIFlagModeManager.Instance.DisablePutdownButton();
                }
            }
        }

        public Transform FlagBlueTranform
        {
            get { return flagBlue; }
        }

        public Transform FlagRedTranform
        {
            get { return flagRed; }
        }

        /// <summary>
        /// Called by the local team's base-zone trigger, and only a local player carrying a flag
        /// counts. With needFlagInBase on, the other flag must be home first. Offline this scores
        /// at once with a score of 0; online nothing more happens here.
        /// </summary>
        public void TriggerTakeFlagToBase(Player player)
        {
            if (player.isLocalPlayer)
            {
                if (flagBlueOnPlayerId == player.uid)
                {
                    // Carrying blue needs the red flag in its base when the rule is on.
                    if (DataCenter.State().customConfig.needFlagInBase && !isFlagRedInBase)
                        return;
                }
                else if (flagRedOnPlayerId == player.uid)
                {
                    if (DataCenter.State().customConfig.needFlagInBase && !isFlagBlueInBase)
                        return;
                }
                else
                {
                    return;
                }



                if (Util.s_offlineMode)
                {
                    TakeFlagToBase(player.uid, 0);
                }
            }
        }

        /// <summary>
        /// Builds a Player from a lobby entry, places it, registers it in m_teamData and allPlayer,
        /// and counts it in alivePlayerCount. The entry whose uid equals the saved UUID becomes the
        /// local player.
        /// </summary>
        public void PlayerJoin(LobbyPlayerData playerData)
        {
            string uid = playerData.uid;
            int roleIndex = playerData.selectHeroIndex;
            DataConf.Conf_RoleData roleData = DataCenter.Conf().GetConfHeroData(roleIndex);
            Player temp = CharacterBuilder.CreatePlayer((Defined.PlayerType)roleIndex);
            temp.uid = uid;
            temp.roleIndex = roleIndex;
            temp.isLocalPlayer = uid == DataCenter.Save().GetUUID();

            temp.modelName = roleData.modelFileName;
            temp.avatarType = playerData.avatarType;
            temp.name = playerData.userName;

            GameObject prefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/" + roleData.modelFileName));
            temp.Initialize(prefab);
            temp.SetGameData(roleData);
            prefab.name = temp.name;

            // Health and shield come from the lobby data and override the values SetGameData set,
            // which is why they come after it.
            temp.hpMax = playerData.hpMax;

            temp.hp = playerData.hp;

            temp.defMax = playerData.defMax;
            temp.shieldValue = playerData.def;

            DataConf.Conf_AvatarData confItemInfo = DataCenter.Conf().GetAvatarData((int)temp.avatarType);
            // An empty skin name keeps the default look.
            if (confItemInfo.skinName != string.Empty)
            {
                temp.SetAvatar(confItemInfo.skinName);
            }

            // Freedom picks a random point in a 200 by 200 square around the origin, Survival
            // takes the server's position, and other modes use the team spawn point. A group other
            // than Team1 or Team2 keeps the default spawn position.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Freedom)
            {
                Vector3 spawnPosition = new Vector3(UnityEngine.Random.Range(-100f, 100f), 0f, UnityEngine.Random.Range(-100f, 100f));
                temp.spawnPosition = spawnPosition;
            }
            else if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                Vector3 spawnPosition = playerData.position;
                temp.spawnPosition = spawnPosition;
            }
            else
            {
                if (playerData.groupType == Defined.GroupType.Team1)
                {
                    temp.spawnPosition = s_playerSpawnPointRed.position;
                }
                else if (playerData.groupType == Defined.GroupType.Team2)
                {
                    temp.spawnPosition = s_playerSpawnPointBlue.position;
                }
            }

            // serverPosition starts out equal to the spawn point.
            temp.GetTransform().position = temp.serverPosition = temp.spawnPosition;

            temp.SwitchFSM(temp.GetAIState("Idle"));

            // In Survival every character is on Com, so DoBombing's layer mask covers all players.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                temp.Layer = (int)Defined.ZoneLayerType.Com;
            }
            else if (playerData.groupType == Defined.GroupType.Team1)
            {
                temp.Layer = (int)Defined.ZoneLayerType.Com;
            }
            else if (playerData.groupType == Defined.GroupType.Team2)
            {
                temp.Layer = (int)Defined.ZoneLayerType.Sec;
            }

            if (temp.isLocalPlayer)
            {
                // Sets the shared player field that Update, the camera and the flag code all read.
                player = temp;

                if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
                {
                    temp.GetGameObject().AddComponent<AudioListener>();

                    // The camera distance is the hero's view range, plus the avatar value for the
                    // aviator avatar; e.g. 12 + 3 = 15. It is written to the shared
                    // CAMERA_OFFSET_DIS that UpdateCamera reads.
                    float cameraRange = roleData.viewRange;

                    if (temp.avatarType == Defined.AvatarType.aviator)
                    {
                        cameraRange += confItemInfo.value;
                    }

                    Defined.CAMERA_OFFSET_DIS = cameraRange;

                    // Seeds the last bombing position with the spawn point.
                    player.lastBombingPostion = temp.GetTransform().position;
                }
                else
                {
                    CharacterInput mainInput = temp.GetGameObject().GetComponent<CharacterInput>();
                    if (null == mainInput)
                    {
                        mainInput = temp.GetGameObject().AddComponent<CharacterInput>();
                    }
                }
                temp.visableOnMinimap = true;
            }
            else
            {
                temp.visableOnMinimap = false;
            }

            temp.groupType = playerData.groupType;

            UIHpBarManager.Instance.CreateHpBarOnLine(temp);
            UIHpBarManager.Instance.CreateMpBar(temp);

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Freedom ||
                DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                //自由战斗模式，小地图上要能看到对方位置
                Minimap.Instance.CreateIndicate(temp);
            }

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                if (!temp.isLocalPlayer)
                {
                    TargetArrowManager.Instance.CreateTargetArrowOline(temp);
                    temp.InitHpBar(false);
                    temp.InitTargetArrow(false);
                }
            }
            else
            {
                // Outside Survival, the HP bar and arrow start visible only for members of the
                // local group.
                TargetArrowManager.Instance.CreateTargetArrowOline(temp);
                temp.InitHpBar(DataCenter.State().myGroup == temp.groupType);
                temp.InitTargetArrow(DataCenter.State().myGroup == temp.groupType);
            }

            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                GameObject faceIndicatePrefab = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Heroes/faceIndicate"));
                faceIndicatePrefab.transform.SetParent(temp.GetTransform());
                faceIndicatePrefab.transform.localPosition = Vector3.zero;
                FaceIndicate faceIndicate = faceIndicatePrefab.AddComponent<FaceIndicate>();
                faceIndicate.Character = temp;
                temp.faceIndicate = faceIndicatePrefab;
            }

            AddToTeamData(playerData.groupType, uid);

            // A uid already present is overwritten, so a rejoining player maps to the new object.
            if (!allPlayer.ContainsKey(uid))
            {
                allPlayer.Add(uid, temp);
            }
            else
            {
                allPlayer[uid] = temp;
            }

            temp.FaceDirection = Vector3.right;
            temp.FlipX = false;

            // The model needs a GameObject2DLookAtCamera in its children, because the result is
            // used directly.
            GameObject2DLookAtCamera lookCamera = temp.GetGameObject().GetComponentInChildren<GameObject2DLookAtCamera>();
            lookCamera.activeObj = true;

            // uids containing "testRobot:" skip the start invulnerability.
            if (!temp.uid.Contains("testRobot:"))
            {
                temp.SetStartGod(true);
            }

            alivePlayerCount++;
        }

        /// <summary>
        /// Removes the lobby entry and puts the character into the Death state; the character stays
        /// in allPlayer and the team data. The leave is announced only during the Game phase.
        /// allPlayer[uid] throws for a uid that was never added.
        /// </summary>
        public void PlayerLeave(string uid)
        {
            DataCenter.State().RemoveLobbyPlayer(uid);

            Character player = Instance.allPlayer[uid];

            bool selfBeLeave = player.isLocalPlayer;

            player.SwitchFSM(player.GetAIState("Death"));

            if (Instance.GameState == GameLogic.State.Game)
            {
                UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0007", player.name);
            }
        }

        public GameItemManager GameItemManager
        {
            get
            {
                return m_itemManager;
            }
        }

        /// <summary>
        /// Runs only in the Game phase. While the shown safe radius is above the target, it shrinks
        /// by safeRangeSpeed per second, and the centre moves toward the target centre at
        /// safeCenterSpeed. Once the target is reached, both snap to it. Example: shrinking from 50
        /// to 30 at 5 per second takes 4 seconds.
        /// </summary>
        public void UpdateSurvivalMode()
        {
            if (this.GameState != GameLogic.State.Game)
                return;

            if (DataCenter.State().survivalLastSafeRange != 999f && DataCenter.State().survivalLastSafeRange > DataCenter.State().survivalSafeRange)
            {
                DataCenter.State().survivalLastSafeRange -= safeRangeSpeed * Time.deltaTime;

                Vector3 offsetVec = DataCenter.State().survivalCurCenter - DataCenter.State().survivalLastCenter;
                if (offsetVec.sqrMagnitude > 0)
                {
                    DataCenter.State().survivalLastCenter += offsetVec.normalized * safeCenterSpeed * Time.deltaTime;
                }

                //缩小到最后缩圈
                if (DataCenter.State().survivalLastSafeRange <= DataCenter.State().survivalSafeRange)
                {
                    // Snapping stops the last frame's step from leaving the radius below the
                    // target.
                    DataCenter.State().survivalLastSafeRange = DataCenter.State().survivalSafeRange;
                    DataCenter.State().survivalLastCenter = DataCenter.State().survivalCurCenter;
                }

                Instance.spreadArea.transform.position = DataCenter.State().survivalLastCenter;
                // The marker's x and z scale is the diameter, twice the radius.
                Instance.spreadArea.transform.localScale = new Vector3(DataCenter.State().survivalLastSafeRange * 2, 1, DataCenter.State().survivalLastSafeRange * 2);

                Minimap.Instance.SetSafeArea(DataCenter.State().survivalLastSafeRange, DataCenter.State().survivalLastCenter,
                    DataCenter.State().survivalNextSafeRange, DataCenter.State().survivalNextCenter);
            }

            if (m_isBombing)
            {
                Vector3 bombingPos = new Vector3(m_bombingPosX, 0, m_bombingPosZ);
                float diff = (this.player.GetTransform().position - bombingPos).sqrMagnitude;
                // The alert fires only on the frame the player enters. Leaving clears the latch,
                // so re-entering alerts again.
                if (diff <= m_bombingRadius * m_bombingRadius)
                {
                    if (!m_isInBombingArea)
                    {
                        m_isInBombingArea = true;
                        UIShowMessageBox.Instance.ShowBombingAlert();
                        Instance.audioManager.PlayAudio("attention");
                    }
                }
                else
                {
                    m_isInBombingArea = false;
                }
            }
        }

        /// <summary>
        /// Shows the win dialog now and switches to Win two seconds later. Invoke finds the method
        /// by name, so renaming StateToWin breaks this call.
        /// </summary>
        public void PreStateToWin()
        {
            player.dialogManager.SetDialogEnable(Defined.DialogType.GameWin);
            Invoke("StateToWin", 2f);
        }

        /// <summary>
        /// Halts the local player's movement, shooting and melee, stops property updates, then
        /// enters Win and records the win.
        /// </summary>
        public void StateToWin()
        {
            player.isMove = false;
            player.isShootOnce = player.isShoot = false;
            player.isMeleeOnce = player.isMelee = false;
            player.SwitchFSM(player.GetAIState("Idle"));
            player.isRun = false;
            wsProtocalManager.Instance.StopUpdateGameProperty();
            // The setter also sets NextState, so Update has nothing left to apply.
            GameState = State.Win;
            DataCenter.State().battleStatistic.isWin = true;
        }

        /// <summary>
        /// Switches to Defeat after two seconds, also through a name-based Invoke.
        /// </summary>
        public void PreStateToDefeat()
        {
            Invoke("StateToDefeat", 2f);
        }

        /// <summary>
        /// Records the loss before entering Defeat.
        /// </summary>
        public void StateToDefeat()
        {
            DataCenter.State().battleStatistic.isWin = false;
            Instance.GameState = State.Defeat;
        }



        /// <summary>
        /// Stores a bombing run, shows its circle in the scene (scaled to the diameter) and on the
        /// minimap, and schedules DoBombing after wainingTime seconds. If the local player is
        /// already inside, the alert fires at once and the latch is set. Example: radius 8 at
        /// (10,-5) with the player at (14,0,-2) gives 16 + 9 = 25 ≤ 64, so the player is warned.
        /// </summary>
        public void SetBombingData(float radius, float posX, float posZ, int wainingTime, int damage)
        {
            m_bombingRadius = radius;
            m_bombingPosX = posX;
            m_bombingPosZ = posZ;
            m_bombingWarningTime = wainingTime;
            m_bombingDamage = damage;

            Vector3 targetPlace = new Vector3(posX, 0, posZ);
            bombingArea.transform.transform.position = targetPlace;
            bombingArea.transform.localScale = new Vector3(m_bombingRadius * 2, 1, m_bombingRadius * 2);
            bombingArea.SetActive(true);

            Minimap.Instance.SetBombingArea(new Vector2(posX, posZ), m_bombingRadius);
            m_isBombing = true;

            Invoke("DoBombing", m_bombingWarningTime);
            player.lastBombingPostion = player.GetTransform().position;

            float diff = (Instance.player.GetTransform().position - targetPlace).sqrMagnitude;
            if (diff <= radius * radius)
            {
                m_isInBombingArea = true;

                UIGameLogManager.Instance.SetTextWithLcalization("bat_warning_0001");
                Instance.audioManager.PlayAudio("attention");
                UIShowMessageBox.Instance.ShowBombingAlert();
            }
        }

        private void DoBombing()
        {
            m_isBombing = false;
            m_isInBombingArea = false;
            Vector3 targetPlace = new Vector3(m_bombingPosX, 0, m_bombingPosZ);

            // The effect is scaled to a third of the radius; e.g. radius 9 gives 2.97 on each
            // axis.
            BattleBufferManager.Instance.PlayEffectFromBuffer((int)ModelResourceType.Bullet_Bomb, targetPlace,
                Vector3.forward, new Vector3(0.33f, 0.33f, 0.33f) * m_bombingRadius, 0, null, true);

            Minimap.Instance.DisableBombingArea();
            bombingArea.SetActive(false);
            OMH2ActiveObject[] goList = null;
            // The bit mask 1 << layer selects only the Com layer, so colliders on any other layer
            // are not found.
            Collider[] objects = Physics.OverlapSphere(targetPlace, m_bombingRadius, 1 << (int)Defined.ZoneLayerType.Com);
            int oberserverCount = objects.Length;
            if (oberserverCount > 0)
            {
                goList = new OMH2ActiveObject[oberserverCount];
                HitInfo hitInfo = new HitInfo();
                hitInfo.isShoot = true;
                hitInfo.damage = m_bombingDamage;
                hitInfo.hurtType = Defined.HurtType.Bombing;
                hitInfo.killerId = string.Empty;

                for (int i = 0; i < oberserverCount; ++i)
                {
                    OMH2BindObject bindObject = objects[i].gameObject.GetComponent<OMH2BindObject>();

                    if (null != bindObject)
                    {
                        OMH2ActiveObject target = bindObject.GetObject() as OMH2ActiveObject;
                        if (ObjectType.Player == target.objectType)
                        {
                            Player p = (Player)target;
                            // No damage is applied here. Only the local, non-invulnerable player
                            // inside the blast sends BombingDamage to the server, so each client
                            // reports only itself.
                            if (p.isLocalPlayer && !p.isGod)
                            {
                                wsProtocalManager.Instance.SendRequest(Command.Type.BombingDamage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holders for a weapon or item that other code sets; they do no checks.
        /// </summary>
        public Weapon CurrentPickupMelee
        {
            get { return m_currentPickupMelee; }
            set { m_currentPickupMelee = value; }
        }

        public Weapon CurrentPickupShoot
        {
            get { return m_currentPickupShoot; }
            set { m_currentPickupShoot = value; }
        }

        public GameItem CurrentPickupItem
        {
            get { return m_currentPickupItem; }
            set { m_currentPickupItem = value; }
        }

        /// <summary>
        /// Clears the network manager's game-started flag when this scene object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            wsProtocalManager.Instance.isGameStart = false;
        }
    }
}
