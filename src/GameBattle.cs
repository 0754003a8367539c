/*
 * Runs one battle scene as a singleton MonoBehaviour. It registers player, enemy and interactive
 * objects in per-side lists, updates them each frame while the state is Game, and declares failure
 * once no living players remain. Objects ask it for targets on the opposing side, chosen by
 * distance, by attack type, or by who stands furthest forward; the forward markers are rebuilt
 * during each frame's update pass. Removals are queued and applied after that pass. The camera
 * then eases along x toward the front player and drives background parallax from how far it moved.
 * It also owns pause and time-scale state and the skill, move and attack indicator effects that
 * Initialize creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TALTATOR;

public class GameBattle : MonoBehaviour
{
    /// <summary>
    /// Listeners on onTimeScale receive the scale that was just applied, which is 0 at the moment
    /// of pausing.
    /// </summary>
    public delegate void OnTimeScale(float value);

    /// <summary>
    /// Set through GameState; Update and UpdateScene only advance the scene in Game, so every other
    /// state freezes objects and the camera.
    /// </summary>
    public enum State
    {
        Ready  = 0,
        Game,
        Pause,
        Win,
        Failed,
        Retreat,
        DialogStart,
        DialogEnd
    };
    #region 场景对象列表
    List<OMH2ActiveObject> m_cliqueComputerList;			//敌人列表
    List<OMH2ActiveObject> m_cliquePlayerList;			//玩家列表
    List<OMH2Object> m_interactObjectList;					//交互对象列表

    /// <summary>
    /// Counters kept beside the lists. They match the list sizes only while each object is added
    /// and removed exactly once, and GetPlayerByIndex, GetPlayerObjCount and GetTargetCount read
    /// them rather than the lists.
    /// </summary>
    int m_iCliqueComputerObjCount;						//敌人数目
    int m_iCliquePlayerObjCount;							//玩家数目

    /// <summary>
    /// Removal queues filled during a frame and drained by DeleteObjectsFromList after the update
    /// loops have finished.
    /// </summary>
    List<OMH2ActiveObject> m_cliquePlayerNeedDelete;		//需删除的玩家对象
    List<OMH2ActiveObject> m_cliqueComputerNeedDelete;		//需删除的敌人对象
    List<OMH2Object> m_interactObjectNeedDelete;			//需删除的交互对象

    /// <summary>
    /// AddObjToPlayerAliveList and AddObjToPlayerDeadList move a player between these two, so it
    /// sits in at most one of them; an empty alive list fails the battle in UpdateScene.
    /// </summary>
    List<OMH2ActiveObject> m_cliquePlayerAliveList;		//活着的玩家
    List<OMH2ActiveObject> m_cliquePlayerDeadList;		//死亡的玩家

    /// <summary>
    /// The same characters as the side lists, grouped by attack type; AddToTeam and RemoveFromTeam
    /// keep them in step, and GetTargetByAttackType reads them.
    /// </summary>
    Dictionary<Defined.AttackType, List<Character>> m_playerTeam;//玩家分类
    Dictionary<Defined.AttackType, List<Character>> m_enemyTeam;//敌人分类
    #endregion

    #region 关卡
    private State m_gameState;						//闯关状态
    public bool isWin { get { return m_gameState == State.Win; } }	//是否胜利
    private bool m_bPause;								//是否暂停
    /// <summary>
    /// Set in Awake, so the static Instance refers to the most recently awakened battle.
    /// </summary>
    private static GameBattle m_instance = null;			//单例
    #endregion

    #region 玩家指挥
    SquadController m_squadController;						//行为控制器
    #endregion

    #region 镜头相关
    GameObject mainCamera;                                 //镜头
    Camera mainCameraModel;                                 //镜头
    #endregion

    #region 敌人
    public static int s_enemyCount = 0;                     //当前敌人数量
    public static int s_enemyLimitCount = 0;                //限制敌人数量
    public static float s_nextBattleDistance = 10.0f;       //下一场战斗的距离
    #endregion

    #region 剧情
    public static List<EnemySpawnPointMain.EnemyWaitSpawnInfo> s_enemyWaitToVisibleList = new List<EnemySpawnPointMain.EnemyWaitSpawnInfo>();
    public static int s_storyPoint = 0;                           //当前布景
    public static int s_envetProcessingCount = 0;           //当前触发的事件
    [HideInInspector]
    public bool bMainPointInProcess = false;                 //当前触发的事件
    #endregion

    #region Game关卡开始
    public static Transform s_playerSpawnPoint;                 //玩家出生点
    #endregion

    #region 技能动画
    [HideInInspector]
    public AnimationPlayPhase skillIndicateCover;               //动画指示
    [HideInInspector]
    public AnimationPlayPhase skillIndicateCursor;               //动画指示
    [HideInInspector]
    public AnimationPlayPhase skillIndicateRange;               //动画指示
    [HideInInspector]
    public AnimationPlayPhase skillIndicateDirection;           //动画指示
    #endregion

    #region 指示动画
    AnimationPlayPhase m_moveIndicate;                //人物移动指示
    EffectControl m_attackIndicate;                     //人物自动攻击指示
    #endregion

    #region 技能选择
    public GameSkillUIHandle gameSkillUI;                 //技能指示
    #endregion

    [HideInInspector]
    public float cameraFoucsX;                             //镜头焦点
    [HideInInspector]
    public OMH2ActiveObject theFrontPlayer;                 //镜头前的玩家
    [HideInInspector]
    public OMH2ActiveObject theFrontEnemy;                 //镜头前的敌人
    /// <summary>
    /// The scale to resume to: while paused, Time.timeScale is 0 but this field keeps the pre-pause
    /// value.
    /// </summary>
    float m_timeScale = 1.0f;                              //游戏场景倍速
    /// <summary>
    /// Change in camera x between the last two frames, in world units per frame rather than per
    /// second; the parallax layers take fractions of it.
    /// </summary>
    public float cameraMoveSpeed;                           //镜头移动速度
    /// <summary>
    /// The camera x applied by the previous UpdateCamera call, used to derive cameraMoveSpeed.
    /// </summary>
    public float lastCameraFoucsX;                          //镜头列表焦点

    public Rect worldBound { get; set; }        // 世界边界

    public event OnTimeScale onTimeScale;       // 倍速变化后通知

    void Awake()
    {
        // Awake runs before any Start, so Instance is already set when other objects' Start
        // methods query it.
        m_instance = this;
        m_cliqueComputerList = new List<OMH2ActiveObject>();
        m_cliquePlayerList = new List<OMH2ActiveObject>();
        m_interactObjectList = new List<OMH2Object>();

        m_cliqueComputerList.Clear();
        m_cliquePlayerList.Clear();
        m_interactObjectList.Clear();
        m_iCliqueComputerObjCount = 0;
        m_iCliquePlayerObjCount = 0;

        m_cliquePlayerNeedDelete = new List<OMH2ActiveObject>();
        m_cliqueComputerNeedDelete = new List<OMH2ActiveObject>();
        m_interactObjectNeedDelete = new List<OMH2Object>();

        m_cliquePlayerNeedDelete.Clear();
        m_cliqueComputerNeedDelete.Clear();
        m_interactObjectNeedDelete.Clear();

        m_cliquePlayerAliveList = new List<OMH2ActiveObject>();
        m_cliquePlayerAliveList.Clear();

        m_cliquePlayerDeadList = new List<OMH2ActiveObject>();
        m_cliquePlayerDeadList.Clear();

        m_playerTeam = new Dictionary<Defined.AttackType, List<Character>>();
        m_playerTeam.Clear();

        m_enemyTeam = new Dictionary<Defined.AttackType, List<Character>>();
        m_enemyTeam.Clear();

        // Game data is loaded here so that Initialize, run from Start, can read the squad radius
        // and the saved team list.
        DataCenter.Save().LoadGameData();
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        // The spawn point must be found first, because the squad controller and every created
        // player are placed at its position.
        GameObject s = GameObject.FindGameObjectWithTag("PlayerSpawnPoint");
        s_playerSpawnPoint = s.transform;

        m_squadController = new SquadController();
        GameObject squadController = Resources.Load<GameObject>("Game/SquadController");
        m_squadController.Initialize(squadController, "SquadController");
        m_squadController.GetTransform().position = s_playerSpawnPoint.position;
        m_squadController.SquadRadius = DataCenter.Save().squadRadius;
        m_squadController.clique = OMH2ActiveObject.Clique.Neutral;

        GameObject tryBackGround = GameObject.Find("bg");

        // CreatePlayer must run after the squad controller exists, since it binds each player to
        // it. It must also run before aliveMemberCount is set, because that value reads the player
        // list this call fills.
        CreatePlayer();
        gameSkillUI.InitSkillUI();
        m_squadController.aliveMemberCount = m_cliquePlayerList.Count;
        m_squadController.State = SquadController.SquadControllerStateType.SquadControllerStateForward;
        m_squadController.CreateTeamPoints();
        m_squadController.UpdateTeamPoint();

        mainCamera = GameObject.Find("Main Camera");
        // The orthographic Camera used by UpdateCamera is the "Model" child. UpdateCamera moves
        // the parent object instead.
        mainCameraModel = mainCamera.transform.Find("Model").gameObject.GetComponent<Camera>();

        //关卡状态初始化设置为游戏中
        GameState = State.Game;

        // Each indicator below is a fresh clone of a prefab. It gets an AnimationPlayPhase if the
        // prefab lacks one, and stays inactive until a Show or Set method turns it on.
        GameObject skillIndicateCoverObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/indicate"));
        skillIndicateCoverObj.name = "skillIndicateCover";
        skillIndicateCover = skillIndicateCoverObj.GetComponent<AnimationPlayPhase>();
        if(skillIndicateCover == null)
        {
            skillIndicateCover = skillIndicateCoverObj.AddComponent<AnimationPlayPhase>();
        }
        //是否需要清除前个技能使用的动作
        if (skillIndicateCover.animNames != null)
        {
            skillIndicateCover.animNames = null;
        }
        //设置动画播放队列
        skillIndicateCover.animNames = new string[]
        {
            "HFX01_start",
            "HFX01_hold",
            "HFX01_end",
        };
        //播放保持动画
        skillIndicateCover.holdIndex = 1;
        MeshRenderer mesh = skillIndicateCoverObj.transform.Find("model").GetComponent<MeshRenderer>();
        // Sorting orders -3, -2 and -1 draw the cover beneath the cursor, and the cursor beneath
        // the range, direction and move markers.
        mesh.sortingOrder = -3;
        mesh.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        skillIndicateCover.Init();
        skillIndicateCoverObj.SetActive(false);

        GameObject skillIndicateCursorObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/indicate"));
        skillIndicateCursorObj.name = "skillIndicateCursor";
        skillIndicateCursor = skillIndicateCursorObj.GetComponent<AnimationPlayPhase>();
        if(skillIndicateCursor == null)
        {
            skillIndicateCursor = skillIndicateCursorObj.AddComponent<AnimationPlayPhase>();
        }
        skillIndicateCursor.animNames = null;
        skillIndicateCursor.animNames = new string[]
        {
            "HFX02"
        };

        skillIndicateCursor.holdIndex = 0;
        mesh = mesh = skillIndicateCursorObj.transform.Find("model").GetComponent<MeshRenderer>();
        mesh.sortingOrder = -2;
        mesh.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        skillIndicateCursor.Init();
        skillIndicateCursorObj.SetActive(false);

        GameObject skillIndicateRangeObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/indicate"));
        skillIndicateRangeObj.name = "skillIndicateRange";
        skillIndicateRange = skillIndicateRangeObj.GetComponent<AnimationPlayPhase>();
        if(skillIndicateRange == null)
        {
            skillIndicateRange = skillIndicateRangeObj.AddComponent<AnimationPlayPhase>();
        }
        skillIndicateRange.animNames = null;
        skillIndicateRange.animNames = new string[]
        {
            "HFX02"
        };

        skillIndicateRange.holdIndex = 0;
        mesh = mesh = skillIndicateRangeObj.transform.Find("model").GetComponent<MeshRenderer>();
        mesh.sortingOrder = -1;
        mesh.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        skillIndicateRange.Init();
        skillIndicateRangeObj.SetActive(false);

        GameObject moveIndicateObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/indicate"));
        moveIndicateObj.name = "moveIndicate";
        m_moveIndicate = moveIndicateObj.GetComponent<AnimationPlayPhase>();
        if(m_moveIndicate == null)
        {
            m_moveIndicate = moveIndicateObj.AddComponent<AnimationPlayPhase>();
        }
        m_moveIndicate.animNames = null;
        m_moveIndicate.animNames = new string[]
        {
            "HFX03_start",
        };
        m_moveIndicate.holdIndex = -1;
        // This marker and the direction marker are prepared with Reset instead of Init;
        // SetMoveIndicate calls Reset again to replay it when it is already showing.
        m_moveIndicate.Reset();
        mesh = mesh = moveIndicateObj.transform.Find("model").GetComponent<MeshRenderer>();
        mesh.sortingOrder = -1;
        mesh.transform.localScale = new Vector3(0.25f, 0.25f, 1);
        moveIndicateObj.SetActive(false);

        GameObject skillIndicateDirectionObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/IndicateDirection"));
        skillIndicateDirectionObj.name = "skillIndicateDirection";
        skillIndicateDirection = skillIndicateDirectionObj.GetComponent<AnimationPlayPhase>();
        if(skillIndicateDirection == null)
        {
            skillIndicateDirection = skillIndicateDirectionObj.AddComponent<AnimationPlayPhase>();
        }
        skillIndicateDirection.animNames = null;
        skillIndicateDirection.animNames = new string[]
        {
            "HFX06_start2",
        };
        skillIndicateDirection.holdIndex = 0;
        skillIndicateDirection.Reset();
        mesh = mesh = skillIndicateDirectionObj.transform.Find("model").GetComponent<MeshRenderer>();
        mesh.sortingOrder = -1;
        // ShowSkillIndicateDirection later replaces only the z scale with the skill range and
        // keeps these x and y values.
        mesh.transform.localScale = new Vector3(0.055f, 0.2f, 1);
        skillIndicateDirectionObj.SetActive(false);

        GameObject attackIndicateObj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/IndicateAttack"));
        attackIndicateObj.name = "attackIndicate";
        m_attackIndicate = attackIndicateObj.GetComponent<EffectControl>();
        if(m_attackIndicate == null)
        {
            m_attackIndicate = attackIndicateObj.AddComponent<EffectControl>();
        }
        // The attack marker is an EffectControl rather than an animation phase, and
        // SetAttackIndicate plays it on demand.
        attackIndicateObj.SetActive(false);
    }

    public static GameBattle Instance
    {
        get
        {
            return m_instance;
        }
        set
        {
            m_instance = value;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The scene advances only while the state is Game and the pause flag is clear.
        if (GameState == State.Game && !IsPause)
            UpdateScene(Time.deltaTime);
    }

    public void UpdateScene(float deltaTime)
    {
        // The state is checked again because this method is public and can be driven from outside
        // Update.
        if (GameState != GameBattle.State.Game) return;

        m_squadController.Update(Time.deltaTime);

        // Objects update and the front markers are rebuilt first, queued removals are applied
        // next, and the camera follows the freshly computed focus last.
        UpdateGameObject(deltaTime);
        DeleteObjectsFromList();

        UpdateCamera(deltaTime);

        // Once the alive list empties, the state becomes Failed and Update stops calling this
        // method from the next frame on.
        if (m_cliquePlayerAliveList.Count <= 0)
        {
            GameState = State.Failed;
        }
    }

    void UpdateGameObject(float deltaTime)
    {
        //更新镜头
        float cameraFocus = System.Single.MinValue;
        // Both focus values start at Single.MinValue so that the first living player always wins
        // the comparison. If no player is alive, cameraFoucsX stays at MinValue and theFrontPlayer
        // stays null.
        Instance.cameraFoucsX = System.Single.MinValue;
        theFrontPlayer = null;
        for (int i = 0; i < m_cliquePlayerList.Count; i++)
        {
            m_cliquePlayerList[i].Update(deltaTime);
            if (m_cliquePlayerList[i].GetTransform().position.x > cameraFocus && m_cliquePlayerList[i].Alive())
            {
                cameraFocus = m_cliquePlayerList[i].GetTransform().position.x;
                theFrontPlayer = m_cliquePlayerList[i];
                // The focus leads the front player by one unit; for example, a player at x = 4.5
                // gives a focus of 5.5.
                if (Instance.cameraFoucsX < theFrontPlayer.GetTransform().position.x + 1)
                    Instance.cameraFoucsX = theFrontPlayer.GetTransform().position.x + 1;
            }
        }
        // Enemies reverse the search: the running minimum starts at Single.MaxValue and the
        // leftmost living enemy wins.
        cameraFocus = System.Single.MaxValue;
        theFrontEnemy = null;
        for (int i = 0; i < m_cliqueComputerList.Count; i++)
        {
            m_cliqueComputerList[i].Update(deltaTime);
            if (m_cliqueComputerList[i].GetTransform().position.x < cameraFocus && m_cliqueComputerList[i].Alive())
            {
                cameraFocus = m_cliqueComputerList[i].GetTransform().position.x;
                theFrontEnemy = m_cliqueComputerList[i];
            }
        }

        //更新物体
        for (int i = 0; i < m_interactObjectList.Count; i++)
        {
            m_interactObjectList[i].Update(deltaTime);
        }
    }

    /// <summary>
    /// Applying removals here, after the update loops, keeps the lists from shrinking while they
    /// are walked by index. Player removals go through RemoveObjFromPlayerList, while enemy
    /// removals do the same team and counter bookkeeping inline. Each queue is cleared once it has
    /// been drained.
    /// </summary>
    public void DeleteObjectsFromList()
    {
        //删除玩家列表中的对象
        foreach (var player in m_cliquePlayerNeedDelete)
        {
            RemoveObjFromPlayerList(player);
        }
        m_cliquePlayerNeedDelete.Clear();

        //删除敌人列表中的对象
        foreach (var enemy in m_cliqueComputerNeedDelete)
        {
            if (enemy.objectType == OMH2Object.ObjectType.Role)
            {
                RemoveFromTeam((Character)enemy);
            }
            m_cliqueComputerList.Remove(enemy);
            m_iCliqueComputerObjCount--;
        }
        m_cliqueComputerNeedDelete.Clear();

        //删除交互物体中的对象
        foreach (var interactObj in m_interactObjectNeedDelete)
        {
            m_interactObjectList.Remove(interactObj);
        }
        m_interactObjectNeedDelete.Clear();
    }

    /// <summary>
    /// Storing Game also clears the pause flag, which restores the saved time scale. Every other
    /// state is only stored, so entering Pause does not by itself stop time.
    /// </summary>
    public State GameState
    {
        get
        {
            return m_gameState;
        }
        set
        {
            m_gameState = value;
            switch (m_gameState)
            {
                case State.Game:
                    {
                        IsPause = false;
                        break;
                    }
                case State.Failed:
                    break;
                case State.Pause:
                    break;
                case State.Win:
                    break;
                case State.Ready:
                    break;
                case State.DialogStart:
                    break;
                case State.DialogEnd:
                    break;
            }
        }
    }

    //添加玩家物体
    public void AddObjToPlayerList(OMH2ActiveObject obj)
    {
        // The clique is set before AddToTeam because AddToTeam picks the player or enemy grouping
        // from it. New players also start out in the alive list.
        obj.clique = OMH2ActiveObject.Clique.Player;

        m_cliquePlayerList.Add(obj);
        m_cliquePlayerAliveList.Add(obj);
        if(obj.objectType == OMH2Object.ObjectType.Role)
        {
            AddToTeam((Character)obj);
        }
        m_iCliquePlayerObjCount++;
    }
    //添加活着的玩家
    public void AddObjToPlayerAliveList(OMH2ActiveObject obj)
    {
        // The Contains checks make this safe to repeat: calling it twice leaves one entry in the
        // alive list and none in the dead list.
        if (!m_cliquePlayerAliveList.Contains(obj))
        {
            m_cliquePlayerAliveList.Add(obj);
        }
        if (m_cliquePlayerDeadList.Contains(obj))
        {
            m_cliquePlayerDeadList.Remove(obj);
        }
    }
    //添加死亡的玩家
    public void AddObjToPlayerDeadList(OMH2ActiveObject obj)
    {
        if (m_cliquePlayerAliveList.Contains(obj))
        {
            m_cliquePlayerAliveList.Remove(obj);
        }
        if (!m_cliquePlayerDeadList.Contains(obj))
        {
            m_cliquePlayerDeadList.Add(obj);
        }
    }
    //获取活着的玩家列表
    public OMH2ActiveObject[] GetPlayerAliveList()
    {
        return m_cliquePlayerAliveList.ToArray();
    }
    //获取死亡的玩家列表
    public OMH2ActiveObject[] GetPlayerDeadList()
    {
        return m_cliquePlayerDeadList.ToArray();
    }
    //获取敌人列表
    public OMH2ActiveObject[] GetEnemyList()
    {
        return m_cliqueComputerList.ToArray();
    }
    //通过索引获取玩家
    public OMH2ActiveObject GetPlayerByIndex(int index)
    {
        // The bound comes from the counter rather than from the list size, unlike
        // GetComputerObjByIndex.
        if (index < 0 || index >= m_iCliquePlayerObjCount)
        {
            return null;
        }
        return m_cliquePlayerList[index];
    }
    //获取玩家数量
    public int GetPlayerObjCount()
    {
        return m_iCliquePlayerObjCount;
    }
    //从玩家列表中删除物体
    public void RemoveObjFromPlayerList(OMH2ActiveObject obj)
    {
        // The team list for the object's attack type must already exist, which AddToTeam ensures,
        // because RemoveFromTeam indexes the dictionary directly. The dead list is left untouched.
        if(obj.objectType == OMH2Object.ObjectType.Role)
        {
            RemoveFromTeam((Character)obj);
        }
        m_cliquePlayerList.Remove(obj);
        if (m_cliquePlayerAliveList.Contains(obj))
        {
            m_cliquePlayerAliveList.Remove(obj);
        }
        m_iCliquePlayerObjCount--;
    }
    //获取与指定位置最近的玩家
    public OMH2ActiveObject GetNearestObjFromPlayerList(Vector3 position)
    {
        // Skips dead or hidden players and keeps the smallest squared distance. Because count
        // advances on every iteration, m_cliquePlayerList[count] is the current player, and the
        // first eligible player seeds the minimum. Returns null when no player is eligible.
        OMH2ActiveObject CO = null;
        if (m_cliquePlayerList.Count > 0)
        {
            float minDistance = Single.MaxValue;
            int count = 0;
            foreach (var player in m_cliquePlayerList)
            {
                if (!player.Alive() || !player.isVisible)
                {
                    count++;
                    continue;
                }
                var d = (player.GetTransform().position - position).sqrMagnitude;
                
                if (CO != null)
                {
                    if (minDistance > d )
                    {
                        CO = player;
                        minDistance = d;
                    }
                }
                else
                {
                    CO = m_cliquePlayerList[count];
                    minDistance = d;
                }
                count++;
            }
        }
        return CO;
    }
    //获取指定距离内与指定位置最远的玩家
    public OMH2ActiveObject GetFarestObjFromPlayerList(Vector3 position, float distance)
    {
        OMH2ActiveObject CO = null;
        if (m_cliquePlayerList.Count > 0)
        {
            float minDistance = Single.MinValue;
            int count = 0;
            foreach (var player in m_cliquePlayerList)
            {
                if (!player.Alive() || !player.isVisible)
                {
                    count++;
                    continue;
                }
                var d = (player.GetTransform().position - position).sqrMagnitude;
                if (minDistance < d && d <= (distance * distance))
                {
                    CO = player;
                    minDistance = d;
                }
                count++;
            }
        }
        return CO;
    }
    //添加敌方物体
    public void AddObjToComputerList(OMH2ActiveObject obj)
    {
        obj.clique = OMH2ActiveObject.Clique.Computer;
        m_cliqueComputerList.Add(obj);
        m_iCliqueComputerObjCount++;
        if (obj.objectType == OMH2Object.ObjectType.Role)
        {
            AddToTeam((Character)obj);
        }
    }
    public OMH2ActiveObject[] GetComputerList()
    {
        return m_cliqueComputerList.ToArray();
    }
    //获取敌方数量
    public int GetComputerObjCount()
    {
        return m_iCliqueComputerObjCount;
    }
    //通过索引获取敌人
    public OMH2ActiveObject GetComputerObjByIndex(int index)
    {
        if (index < 0 || index >= m_cliqueComputerList.Count)
        {
            return null;
        }
        return m_cliqueComputerList[index];
    }
    //从敌方列表中删除物体
    void RemoveObjFromComputerList(OMH2ActiveObject obj)
    {
        if (m_cliqueComputerList.Contains(obj))
        {
            if (obj.objectType == OMH2Object.ObjectType.Role)
            {
                RemoveFromTeam((Character)obj);
            }
            m_cliqueComputerList.Remove(obj);
            m_iCliqueComputerObjCount--;
        }
    }
    //获取与指定位置最近的敌方
    public OMH2ActiveObject GetNearestObjFromComputerList(Vector3 position, ref float distance)
    {
        OMH2ActiveObject CO = null;
        if (m_cliqueComputerList.Count > 0)
        {
            float minDistance = Single.PositiveInfinity;
            foreach (var enemy in m_cliqueComputerList)
            {
                if (!enemy.Alive() || !enemy.isVisible) continue;
                var d = (enemy.GetTransform().position - position).sqrMagnitude;
                if (minDistance > d)
                {
                    minDistance = d;
                    distance = minDistance;
                    CO = enemy;
                }
            }
        }
        return CO;
    }

    //获取指定距离内与指定位置最远的敌方
    public OMH2ActiveObject GetFarestObjFromComputerList(Vector3 position, float distance)
    {
        OMH2ActiveObject CO = null;
        if (m_cliquePlayerList.Count > 0)
        {
            float minDistance = Single.MinValue;
            int count = 0;
            foreach (var enemy in m_cliqueComputerList)
            {
                if (!enemy.Alive() || !enemy.isVisible)
                {
                    count++;
                    continue;
                }
                var d = (enemy.GetTransform().position - position).sqrMagnitude;
                if (minDistance < d && d <= (distance * distance))
                {
                    CO = enemy;
                    minDistance = d;
                }
                count++;
            }
        }
        return CO;
    }

    //添加交互物体到列表
    public void AddObjToInteractObjectList(OMH2Object obj)
    {
        m_interactObjectList.Add(obj);
    }
    //从列表中删除交互物体
    void RemoveObjFromActiveObjectList(OMH2Object obj)
    {
        if (m_interactObjectList.Contains(obj))
        {
            m_interactObjectList.Remove(obj);
        }
    }
    //将物体添加到玩家删除队列
    public void AddToPlayerNeedDeleteList(OMH2ActiveObject obj)
    {
        m_cliquePlayerNeedDelete.Add(obj);
    }
    //将物体添加到敌人删除队列
    public void AddToComputerNeedDeleteList(OMH2ActiveObject obj)
    {
        m_cliqueComputerNeedDelete.Add(obj);
    }
    //将物体添加到交互物体删除队列
    public void AddToInteractObjectNeedDeleteList(OMH2Object obj)
    {
        m_interactObjectNeedDelete.Add(obj);
    }

    //获取目标列表
    public OMH2ActiveObject[] GetTargetList(OMH2ActiveObject.Clique clique)
    {
        if (clique == OMH2ActiveObject.Clique.Player)
        {
            return m_cliqueComputerList.ToArray();//敌方列表
        }
        else if (clique == OMH2ActiveObject.Clique.Computer)
        {
            return m_cliquePlayerList.ToArray();//玩家列表
        }
        else
        {
            Debug.Log("Get target list error!! : " + clique);
        }
        return null;//无敌人
    }
    //获取目标数量
    public int GetTargetCount(OMH2ActiveObject.Clique clique)
    {
        if (clique == OMH2ActiveObject.Clique.Player)
        {
            return m_iCliqueComputerObjCount;
        }
        else if (clique == OMH2ActiveObject.Clique.Computer)
        {
            return m_iCliquePlayerObjCount;
        }
        else
        {
            Debug.Log("Get target count error!! : " + clique);
        }
        return 0;
    }
    //获取最近的目标
    public OMH2ActiveObject GetNearestObjFromTargetList(Vector3 position, OMH2ActiveObject.Clique clique)
    {
        OMH2ActiveObject targetList = null;
        float distance = 0.0f;
        if (clique == OMH2ActiveObject.Clique.Computer)
        {
            targetList = GetNearestObjFromPlayerList(position);
        }
        else if (clique == OMH2ActiveObject.Clique.Player)
        {
            targetList = GetNearestObjFromComputerList(position, ref distance);
        }
        else
        {
            Debug.Log("Get nearest obj from target list error!!");
        }
        return targetList;
    }

    /// <summary>
    /// Only Computer sources have the result stored in lockedTarget; player sources just get it
    /// returned.
    /// </summary>
    public OMH2ActiveObject GetNearestObjFromTargetList(Character source)
    {
        OMH2ActiveObject targetList = null;
        float distance = 0.0f;
        if (source.clique == OMH2ActiveObject.Clique.Computer)
        {
            targetList = GetNearestObjFromPlayerList(source.GetTransform().position);
            source.lockedTarget = targetList;
        }
        else if (source.clique == OMH2ActiveObject.Clique.Player)
        {
            targetList = GetNearestObjFromComputerList(source.GetTransform().position, ref distance);
        }
        else
        {
            Debug.Log("Get nearest obj from target list error!!");
        }
        return targetList;
    }

    /// <summary>
    /// Uses the source's shootRange as the limit. As in the nearest-target overload, only Computer
    /// sources get the result written to lockedTarget.
    /// </summary>
    public OMH2ActiveObject GetFarestObjFromTargetList(Character source)
    {
        OMH2ActiveObject targetList = null;
        if (source.clique == OMH2ActiveObject.Clique.Computer)
        {
            targetList = GetFarestObjFromPlayerList(source.GetTransform().position, source.shootRange);
            source.lockedTarget = targetList;
        }
        else if (source.clique == OMH2ActiveObject.Clique.Player)
        {
            targetList = GetFarestObjFromComputerList(source.GetTransform().position, source.shootRange);
        }
        else
        {
            Debug.Log("Get nearest obj from target list error!!");
        }
        return targetList;
    }

    //获取最靠前的目标
    public OMH2ActiveObject GetTheFrontObjFromTargetList(OMH2ActiveObject.Clique clique)
    {
        if (clique == OMH2ActiveObject.Clique.Player)
        {
            return theFrontEnemy;
        }
        else if (clique == OMH2ActiveObject.Clique.Computer)
        {
            return theFrontPlayer;
        }
        return null;
    }

    //获取在特定范围内的对象 最小距离 最大距离
    public OMH2ActiveObject GetObjFromInDistance(Character source, float disMin, float disMax)
    {

        OMH2ActiveObject[] list;

        OMH2ActiveObject target = null;
        float minDistance = 0.0f;
        if (source.clique == OMH2ActiveObject.Clique.Computer)
        {
            list = m_cliquePlayerList.ToArray();
        }
        else
        {
            list = m_cliqueComputerList.ToArray();
        }

        int count = list.Length;
        for (int i = 0; i < count; i++)
        {
            var obj = list[i];
            if (!obj.Alive() || !obj.isVisible) continue;
            float d = (obj.GetTransform().position - source.GetTransform().position).sqrMagnitude;
            if (target == null)
            {
                if (d >= disMin * disMin)
                {
                    target = obj;
                    minDistance = d;
                }
                if (target != null && d <= disMax * disMax)
                {
                    break;
                }
            }
            else
            {
                if (d >= disMin * disMin && d <= disMax * disMax)
                {
                    target = obj;
                    minDistance = d;
                    break;
                }
                if (minDistance > d)
                {
                    target = obj;
                    minDistance = d;
                }
            }
        }
        return target;
    }

    //获取射程内同攻击类型的最远目标
    public OMH2ActiveObject GetTargetByAttackType(Character source)
    {
        OMH2ActiveObject target = null;
        OMH2ActiveObject[] targets = null;
        if (source.clique == OMH2ActiveObject.Clique.Player)
        {
            targets = GetEnemyListByAttackType(source.AttackType);//同攻击类型的敌人
        }
        else if (source.clique == OMH2ActiveObject.Clique.Computer)
        {
            targets = GetPlayerListByAttackType(source.AttackType);//同攻击类型的玩家
        }

        if (targets != null && targets.Length > 0)
        {
            float md = Single.MinValue;
            for (int i = 0; i < targets.Length; i++)
            {
                var d = (targets[i].GetTransform().position - source.GetTransform().position).sqrMagnitude;
                if (d <= source.shootRange * source.shootRange && d >= source.shootRangeLimitMin * source.shootRangeLimitMin && md < d)
                {
                    md = d;
                    target = targets[i];
                }
            }
        }

        if (target == null)
        {
            return GetTheFrontObjFromTargetList(source.clique);//最前端的目标
        }
        return target;
    }

    public OMH2ActiveObject GetTargetByLockType(Character source)
    {
        OMH2ActiveObject target = null;

        return target;

    }

    //向队伍添加队员
    public void AddToTeam(Character obj)
    {
        if (obj.clique == OMH2ActiveObject.Clique.Player)
        {
            if (m_playerTeam.ContainsKey(obj.AttackType))
            {
                if (m_playerTeam[obj.AttackType].Contains(obj) == false)
                    m_playerTeam[obj.AttackType].Add(obj);
            }
            else
            {
                List<Character> list = new List<Character>();
                list.Add(obj);
                m_playerTeam.Add(obj.AttackType, list);
            }
        }
        else
        {
            if (m_enemyTeam.ContainsKey(obj.AttackType))
            {
                if (m_enemyTeam[obj.AttackType].Contains(obj) == false)
                    m_enemyTeam[obj.AttackType].Add(obj);
            }
            else
            {
                List<Character> list = new List<Character>();
                list.Add(obj);
                m_enemyTeam.Add(obj.AttackType, list);
            }
        }
    }
    /// <summary>
    /// The clique and attack type must still match those used when the character was added, since
    /// they select the list to remove from.
    /// </summary>
    public void RemoveFromTeam(Character obj)
    {
        if (obj.clique == OMH2ActiveObject.Clique.Player)
        {
            if (m_playerTeam[obj.AttackType].Contains(obj))
                m_playerTeam[obj.AttackType].Remove(obj);
        }
        else
        {
            if (m_enemyTeam[obj.AttackType].Contains(obj))
                m_enemyTeam[obj.AttackType].Remove(obj);
        }
    }
    /// <summary>
    /// Returns null, not an empty array, when no character of this type was ever added;
    /// GetTargetByAttackType handles both cases.
    /// </summary>
    public OMH2ActiveObject[] GetPlayerListByAttackType(Defined.AttackType type)
    {
        if (m_playerTeam.ContainsKey(type))
        {
            return m_playerTeam[type].ToArray();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Hands out the live dictionary, so changes made by the caller affect the grouping that
    /// targeting reads.
    /// </summary>
    public Dictionary<Defined.AttackType, List<Character>> GetPlayerTeam()
    {
        return m_playerTeam;
    }

    /// <summary>
    /// Returns null when no enemy of this type was ever added.
    /// </summary>
    public OMH2ActiveObject[] GetEnemyListByAttackType(Defined.AttackType type)
    {
        if (m_enemyTeam.ContainsKey(type))
        {
            return m_enemyTeam[type].ToArray();
        }
        else
        {
            return null;
        }
    }

    public Dictionary<Defined.AttackType, List<Character>> GetEnemyTeam()
    {
        return m_enemyTeam;
    }

    /// <summary>
    /// Creates one Player per entry in the saved team list. Each is configured from the hero data
    /// for its type, placed at the spawn point, and switched to its default AI state. It is then
    /// bound to the squad slot given by SiteNum and registered through AddObjToPlayerList, which
    /// marks it Player and puts it in the alive list.
    /// </summary>
    void CreatePlayer()
    {
        //创建玩家
        for (Int32 i = 0, scount = DataCenter.Save().teamData.playerList.Count; i < scount; i++)
        {
            PlayerData pd = DataCenter.Save().teamData.playerList[i];
            DataConf.Conf_RoleData rd = DataCenter.Conf().GetConfHeroData((int)pd.playerType);
            Player player = new Player();

            player.roleIndex = (int)pd.playerType;

            player.modelName = rd.modelFileName;

            GameObject playerModel = Resources.Load<GameObject>("Models/Heroes/" + rd.modelFileName);
            player.Initialize(playerModel, rd.name);//初始化角色行为

            //设置开始位置
            player.GetTransform().position = s_playerSpawnPoint.position;
            player.SiteNum = pd.siteNum;
            //设置角色类型
            player.roleIndex = (int)pd.playerType;
            player.SetGameData(rd);

            player.SwitchFSM(player.GetDefaultAIState());//开始为待机状态

            //指挥系统绑定玩家角色
            GetSquadController().BindPlayer(player.SiteNum, player);
            AddObjToPlayerList(player);
        }
    }

    /// <summary>
    /// Pausing saves the current nonzero scale, lets TimeScale set 0 and notify listeners, then
    /// restores the saved value into m_timeScale. For example, at scale 2, pausing sets
    /// Time.timeScale to 0 while m_timeScale stays 2, and unpausing applies 2 again.
    /// </summary>
    public bool IsPause
    {
        set
        {
            m_bPause = value;
            if (m_bPause)
            {
                if (Time.timeScale > 0.0f)
                {
                    m_timeScale = Time.timeScale;
                }
                float resumeScale = m_timeScale;
                TimeScale = 0.0f;
                m_timeScale = resumeScale;
            }
            else
            {
                TimeScale = m_timeScale;
            }
        }

        get
        {
            return m_bPause;
        }
    }

    /// <summary>
    /// The setter writes both Unity's global scale and the saved value, then notifies listeners.
    /// The getter returns the saved value, which during a pause is the scale to resume to rather
    /// than 0.
    /// </summary>
    public float TimeScale
    {
        set
        {
            Time.timeScale = value;
            m_timeScale = value;

            if (onTimeScale != null)
                onTimeScale(m_timeScale);
        }

        get
        {
            return m_timeScale;
        }
    }

    //获取镜头
    public GameObject GetCameraWrap()
    {
        return mainCamera;
    }
    public Camera GetCamera()
    {
        return mainCameraModel;
    }
    /// <summary>
    /// Eases the camera 20% of the way to cameraFoucsX each frame; for example, from x = 0 toward
    /// 10 it moves to 2, then 3.6. The shift since the last frame becomes cameraMoveSpeed.
    /// </summary>
    void UpdateCamera(float deltaTime)
    {
        var camera = GetCamera();
        // The size is recomputed every frame, so changes to cameraSizeScale take effect at once.
        camera.orthographicSize = 5 * DataCenter.Save().cameraSizeScale;
        Single focusX = Mathf.Lerp(GetCameraWrap().transform.position.x, cameraFoucsX, 0.2f);
        if (lastCameraFoucsX != focusX)
        {
            cameraMoveSpeed = focusX - lastCameraFoucsX;
        }
        else
        {
            cameraMoveSpeed = 0;
        }
        // The middle layer gets 0.35 and the far layer 0.7 of the camera shift; a shift of 0.5
        // gives 0.175 and 0.35.
        BackGround middGround = BackGroundManager.Instance.GetBackGround(BackGroundManager.BG_TYPE.Middle);
        middGround.moveSpeed = cameraMoveSpeed * 0.35f;
        BackGround farGround = BackGroundManager.Instance.GetBackGround(BackGroundManager.BG_TYPE.Far);
        farGround.moveSpeed = cameraMoveSpeed * 0.7f;
        // Only x follows the focus; y and z are pinned to 0 on every frame.
        GetCameraWrap().transform.position = new Vector3(focusX, 0.0f, 0.0f);
        lastCameraFoucsX = focusX;
    }

    /// <summary>
    /// 指挥官接口
    /// </summary>
    /// <returns></returns>
    public SquadController GetSquadController()
    {
        return m_squadController;
    }

    /// <summary>
    /// 显示技能指示覆盖区域
    /// </summary>
    public void ShowSkillIndicateCover(OMH2ActiveObject belong, float range)
    {
        // With skill time stop on, the cover is placed once at the owner's position without a
        // parent. Otherwise it is parented at the owner's origin so it follows the owner. The
        // scale makes the height half the width: a range of 3 gives (6, 3, 1).
        if(Util.s_skillTimeStop)
        {
            skillIndicateCover.transform.position = belong.GetTransform().position;
        }else
        {
            skillIndicateCover.transform.SetParent(belong.GetTransform());
            skillIndicateCover.transform.localPosition = Vector3.zero;
        }
        skillIndicateCover.transform.localScale = new Vector3(range * 2, range * 2 * 0.5f, 1);
        skillIndicateCover.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏技能指示覆盖区域
    /// </summary>
    public void HideSkillIndicateCover()
    {
        // On a held indicator, the first hide call only clears isHold; the object is deactivated
        // only when it is not held, for example on a second call.
        if(skillIndicateCover.isHold)
        {
            skillIndicateCover.isHold = false;
        }else
        {
            skillIndicateCover.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示技能指示光标位置
    /// </summary>
    /// <param name="position"></param>
    /// <param name="range"></param>
    public void ShowSkillIndicateCursor(Vector3 position, float range)
    {
        // The cursor is placed in world space and not parented, so it stays where it was put; it
        // uses the same width-to-height scale as the cover.
        skillIndicateCursor.transform.position = position;
        skillIndicateCursor.transform.localScale = new Vector3(range * 2, range*2*0.5f, 1);
        skillIndicateCursor.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏技能指示光标位置
    /// </summary>
    public void HideSkillIndicateCursor()
    {
        if(skillIndicateCursor.isHold)
        {
            skillIndicateCursor.isHold = false;
        }else
        {
            skillIndicateCursor.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示技能指示范围
    /// </summary>
    public void ShowSkillIndicateRange(OMH2ActiveObject belong, float range)
    {
        // The range marker is always parented at the owner's origin, so it moves with the owner.
        skillIndicateRange.transform.SetParent(belong.GetTransform());
        skillIndicateRange.transform.localPosition = Vector3.zero;
        skillIndicateRange.transform.localScale = new Vector3(range * 2, range * 2 * 0.5f, 1);
        skillIndicateRange.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏技能指示范围
    /// </summary>
    public void HideSkillIndicateRange()
    {
        if (skillIndicateRange.isHold)
        {
            skillIndicateRange.isHold = false;
        }else
        {
            skillIndicateRange.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示技能指示方向
    /// </summary>
    public void ShowSkillIndicateDirection(OMH2ActiveObject belong, float range, Vector3 direction)
    {
        // After parenting to the owner, the z scale becomes the range and forward is turned to the
        // given direction; x and y keep the values set in Initialize.
        skillIndicateDirection.transform.SetParent(belong.GetTransform());
        skillIndicateDirection.transform.localPosition = Vector3.zero;
        skillIndicateDirection.transform.localScale = new Vector3(skillIndicateDirection.transform.localScale.x, skillIndicateDirection.transform.localScale.y, range);
        skillIndicateDirection.transform.forward = direction;
        skillIndicateDirection.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏技能指示方向
    /// </summary>
    public void HideSkillIndicateDirection()
    {
        if (skillIndicateDirection.isHold)
        {
            skillIndicateDirection.isHold = false;
        }else
        {
            skillIndicateDirection.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置移动动作提示
    /// </summary>
    public void SetMoveIndicate(Vector3 position)
    {
        // Showing a move target hides the attack marker. An already active move marker is Reset to
        // replay at the new position instead of being reactivated.
        m_attackIndicate.gameObject.SetActive(false);
        m_moveIndicate.transform.position = position;
        if (!m_moveIndicate.gameObject.activeInHierarchy)
        {
            m_moveIndicate.gameObject.SetActive(true);
        }
        else
        {
            m_moveIndicate.Reset();
        }
    }
    /// <summary>
    /// 设置攻击目标动作
    /// </summary>
    public void SetAttackIndicate(OMH2ActiveObject target)
    {
        // The attack marker is parented at the target's origin so it follows the target, then its
        // effect is played.
        m_attackIndicate.transform.SetParent(target.GetTransform());
        m_attackIndicate.transform.localPosition = Vector3.zero;
        m_attackIndicate.PlayEffect();
    }
    /// <summary>
    /// 隐藏攻击目标动作
    /// </summary>
    public void HideAttackIndicate()
    {
        // Only deactivates the marker; it stays parented to the last target until
        // SetAttackIndicate is called again.
        m_attackIndicate.gameObject.SetActive(false);
    }

}
