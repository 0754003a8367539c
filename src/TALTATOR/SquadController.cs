/*
 * Moves the squad anchor through a per-frame state machine. It heads for a target point (Move),
 * follows a locked enemy (Attack), walks along world +X while no enemies remain (Forward), or
 * holds its place (Idle). While walking forward it adds up the distance covered and asks
 * EnemySpawnManager for a spawn each time a section of GameBattle.s_nextBattleDistance is
 * completed, and it stops advancing while a boss is on the field. Idle and Forward switch into
 * each other through the State property, based on GameBattle.s_enemyCount. CreateTeamPoints makes
 * one child point for each team member, grouped by attack type, and binds the member to it.
 * UpdateTeamPoint then scatters those points over a grid behind the anchor.
 */
namespace TALTATOR
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class SquadController : OMH2ActiveObject
    {
        private SquadControllerStateType m_state;
        /// <summary>
        /// Sets the length of SquadSite, m_points and playerShowRangeGameObjects, which are 19
        /// entries each.
        /// </summary>
        private int m_squadSiteMax = 0x13;
        private int m_siteCountCircle = 8;
        private int m_siteCountCircle2 = 0x10;
        private Defined.GameDirection m_gameDirection = Defined.GameDirection.Right;
        private float m_squadRadius = 2f;
        private float m_squadRadiusCircle2 = 4f;
        private Transform[] m_points;
        private GameObject m_squadPoints;
        private Dictionary<int, Player> m_bindPlayrs;
        /// <summary>
        /// Starts at float.MaxValue.
        /// </summary>
        public float neareastDistanceFromTeammember = 3.4028235E+38f;
        private Dictionary<Defined.AttackType, Transform[]> m_teamPoint;
        private Renderer[] m_meshRenderer;
        private GameObject[] playerShowRangeGameObjects;
        private float m_teammemberGuardDistance = 5f;
        private GameObject m_squadIndicate;
        private float m_originalSpeed;
        private bool m_stayToWait;
        private GameObject m_targetPoint;
        private SphereCollider m_collider;
        private SphereCollider m_colliderInput;
        /// <summary>
        /// IDs of the triggers the squad is currently inside, each held at most once.
        /// </summary>
        private List<int> inTriggers;
        public int aliveMemberCount;
        public Vector3[] SquadSite { get; set; }
        public int inGuardMemberCount;
        /// <summary>
        /// Total distance walked in the Forward state. m_moveDistnceSection holds only the part
        /// since the last spawn.
        /// </summary>
        public float moveDistnce;
        private float m_moveDistnceSection;
        private OMH2ActiveObject m_lockTarget;
        private int m_teamCount = -1;
        private bool m_bNeedAdjustPosition;
        private bool m_tempShowSC;

        public SquadController()
        {
            this.objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_SQUADCONTROLLER;
        }

        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);
            this.SquadSite = new Vector3[this.m_squadSiteMax];
            this.m_points = new Transform[this.m_squadSiteMax];
            this.playerShowRangeGameObjects = new GameObject[this.m_squadSiteMax];
            this.MoveSpeed = DataCenter.Conf().squadMoveSpeed;
            this.m_meshRenderer = base.GetGameObject().GetComponentsInChildren<Renderer>();
            // The flag is set false and ShowSquadController then toggles it, so every renderer
            // starts enabled.
            this.m_tempShowSC = false;
            this.ShowSquadController();
            this.m_bindPlayrs = new Dictionary<int, Player>();
            // The root collider shrinks to 0.1, while a child collider named ColliderInput takes
            // the full squad radius. Both colliders must exist on the prefab.
            this.m_collider = base.GetGameObject().GetComponent<SphereCollider>();
            this.m_collider.radius = 0.1f;
            this.m_colliderInput = base.GetTransform().Find("ColliderInput").GetComponent<SphereCollider>();
            this.m_colliderInput.radius = this.SquadRadius;
            this.inTriggers = new List<int>();
            this.m_squadIndicate = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Models/Effects/IndicateSquad"));
            this.m_squadIndicate.transform.parent = base.GetTransform();
            this.m_squadIndicate.transform.localPosition = Vector3.zero;
            this.m_squadIndicate.transform.localRotation = Quaternion.identity;
            // Scales the indicator to the squad diameter, 4 by 4 with the default radius of 2, and
            // hides it. The SquadRadius setter later uses half that height.
            this.m_squadIndicate.transform.localScale = new Vector3(this.SquadRadius * 2f, this.SquadRadius * 2f, 1f);
            this.m_squadIndicate.SetActive(false);
        }

        public override void Update(float deltaTime)
        {
            // Point positions are refreshed every frame, before any state logic runs.
            this.UpdatePointsPosition();
            switch (this.m_state)
            {
                case SquadControllerStateType.SquadControllerStateMove:
                    {
                        this.MoveDirection = this.m_moveTargetPosition - base.GetTransform().position;
                        this.MoveDirection = new Vector3(this.MoveDirection.x, this.MoveDirection.y, 0f);
                        float sqrMagnitude = this.MoveDirection.sqrMagnitude;
                        if (sqrMagnitude < 0.01f)
                        {
                            // Assigning m_state directly skips the State setter, so reaching the
                            // target this way leaves m_bNeedAdjustPosition unchanged.
                            this.m_state = SquadControllerStateType.SquadControllerStateIdle;
                        }
                        else
                        {
                            // Moves toward the target at full speed; arrival means within 0.1
                            // units.
                            base.GetTransform().Translate((this.MoveDirection.normalized * this.MoveSpeed) * deltaTime, Space.World);
                        }
                        break;
                    }
                case SquadControllerStateType.SquadControllerStateAttack:
                    {
                        // The destination tracks a live locked target every frame. If the target
                        // dies or is cleared, the squad keeps heading for the last position it
                        // recorded.
                        if ((this.lockedTarget != null) && this.lockedTarget.Alive())
                        {
                            this.m_moveTargetPosition = this.lockedTarget.GetTransform().position;
                        }
                        this.MoveDirection = this.m_moveTargetPosition - base.GetTransform().position;
                        this.MoveDirection = new Vector3(this.MoveDirection.x, this.MoveDirection.y, 0f);
                        float sqrDistance = this.MoveDirection.sqrMagnitude;
                        if (sqrDistance < 0.01f)
                        {
                            this.m_state = SquadControllerStateType.SquadControllerStateIdle;
                        }
                        else
                        {
                            base.GetTransform().Translate((this.MoveDirection.normalized * this.MoveSpeed) * deltaTime, Space.World);
                        }
                        break;
                    }
                case SquadControllerStateType.SquadControllerStateForward:
                    if (GameBattle.s_enemyCount > 0)
                    {
                        // The State setter is used here, so switching to Idle also raises
                        // m_bNeedAdjustPosition.
                        this.State = SquadControllerStateType.SquadControllerStateIdle;
                    }
                    else
                    {
                        // This uses Time.deltaTime rather than the deltaTime parameter.
                        float step = this.MoveSpeed * Time.deltaTime;
                        this.m_moveDistnceSection += step;
                        this.moveDistnce += step;
                        // For example, with s_nextBattleDistance at 10 and a step of 0.3, the
                        // section reaches 10.2 on the 34th frame. That triggers a spawn, and the
                        // section restarts from 0, dropping the 0.2 excess.
                        if (this.m_moveDistnceSection >= GameBattle.s_nextBattleDistance)
                        {
                            this.m_moveDistnceSection = 0f;
                            EnemySpawnManager.Instance.SpawnEnemy();
                        }
                        // Distance is counted, and spawns can still fire, even on frames when a
                        // boss stops the squad from moving.
                        if(this.CheckBossShow(step))
                        {
                            return;
                        }
                        if (!GameBattle.Instance.isWin)
                        {
                            // Moves along world +X regardless of m_gameDirection, and only until
                            // the battle is won.
                            base.GetTransform().Translate((Vector3.right * step), Space.World);
                        }
                    }
                    break;

                case SquadControllerStateType.SquadControllerStateIdle:
                    // With no enemies left, the squad resumes Forward unless a boss is visible.
                    // With enemies present, it snaps its X to the camera focus unless the front
                    // player is in its SquadReturn AI state.
                    if (GameBattle.s_enemyCount <= 0)
                    {
                        if(this.CheckBossShow(0))
                        {
                            return;
                        }
                        this.State = SquadControllerStateType.SquadControllerStateForward;
                    }
                    else if(GameBattle.Instance.theFrontPlayer.GetCurrentAIState().name!="SquadReturn")
                    {
                        GetTransform().position = new Vector3(GameBattle.Instance.cameraFoucsX, GetTransform().position.y, GetTransform().position.z);
                    }
                    break;
            }
        }

        public SquadControllerStateType State
        {
            get
            {
                return this.m_state;
            }
            set
            {
                // Setting Idle raises m_bNeedAdjustPosition. Every other state only stores the
                // value.
                this.m_state = value;
                switch (this.m_state)
                {
                    case SquadControllerStateType.SquadControllerStateForward:
                        break;
                    case SquadControllerStateType.SquadControllerStateIdle:
                        this.m_bNeedAdjustPosition = true;
                        break;
                    case SquadControllerStateType.SquadControllerStateFight:
                        break;
                } 
            }
        }

        public Vector3 FaceDirection
        {
            get
            {
                return base.FaceDirection;
            }
            set
            {
                base.FaceDirection = value;
            }
        }

        public override HitResultInfo OnHit(HitInfo hitInfo)
        {
            int chance = UnityEngine.Random.Range(0, 100);
            HitResultInfo info = base.OnHit(hitInfo);
            return info;
        }

        /// <summary>
        /// These empty overrides stop the base class's hurt, death and pause handling from running
        /// for the anchor.
        /// </summary>
        public override void OnHurt(bool switchHurtState)
        {
        }

        public override void OnDeath()
        {
        }

        public override void OnPause()
        {
        }

        private void Move(Vector3 move_dir)
        {
            if (this.m_stayToWait)
            {
                return;
            }
        }

        public float SquadRadius
        {
            get
            {
                return this.m_squadRadius;
            }
            set
            {
                // Changing the radius recomputes the sites, resizes the input collider and
                // rescales the indicator to the diameter in width and the radius in height. For
                // example, a radius of 3 gives a 6 by 3 indicator.
                this.m_squadRadius = value;
                this.CreateSitePosition(0f);
                this.m_colliderInput.radius = this.m_squadRadius;
                this.m_squadIndicate.transform.localScale = new Vector3((this.SquadRadius * 2f), ((this.SquadRadius * 2f) * 0.5f), 1f);
            }
        }

        public void ShowSquadController()
        {
            // Toggles rather than sets: each call flips the flag and applies it to the renderers
            // gathered in Initialize.
            this.m_tempShowSC = !this.m_tempShowSC;
            for (int i = 0; i < this.m_meshRenderer.Length; i++)
            {
                this.m_meshRenderer[i].enabled = m_tempShowSC;
            }
        }

        public float OriginalSpeed
        {
            get
            {
                return this.m_originalSpeed;
            }
            set
            {
                this.m_originalSpeed = value;
            }
        }

        public void CreateSitePosition(float fromAngle = 0f)
        {
            this.UpdatePointsPosition();
        }

        public void UpdatePointsPosition()
        {
        }

        public void BindPlayer(int siteNum, Player player)
        {
        }

        public virtual float MoveSpeed
        {
            get
            {
                return this.m_moveSpeed;
            }
            set
            {
                // The previous speed goes to LastMoveSpeed, then the new value is clamped at zero,
                // so -2 is stored as 0.
                this.LastMoveSpeed = this.m_moveSpeed;
                this.m_moveSpeed = value;
                this.m_moveSpeed = Mathf.Max(this.m_moveSpeed, 0f);
            }
        }

        public OMH2ActiveObject lockedTarget
        {
            get
            {
                return this.m_lockTarget;
            }
            set
            {
                this.m_lockTarget = value;
            }
        }

        public Vector3 MoveTargetPosition
        {
            get
            {
                return this.m_moveTargetPosition;
            }
            set
            {
                this.m_moveTargetPosition = value;
                // Also turns the anchor about Z to face the target while keeping its X tilt.
                // Vector3.Angle returns 0 to 180 degrees, so a target below is given 360 minus
                // that angle. For example, a target down and to the right at 45 degrees yields
                // 315.
                Vector3 vector = this.m_moveTargetPosition - base.GetTransform().position;
                float angle = Vector3.Angle(Vector3.right, vector.normalized);
                if (this.m_moveTargetPosition.y < base.GetTransform().position.y)
                {
                    angle = 360f - angle;
                }
                base.GetTransform().rotation = Quaternion.Euler(base.GetTransform().rotation.eulerAngles.x, 0f, angle);
            }
        }

        public void IntoTrigger(int triggerID)
        {
            // Adding an ID already held, or removing one not held, does nothing.
            if (!this.inTriggers.Contains(triggerID))
            {
                this.inTriggers.Add(triggerID);
            }
        }

        public void LeftTrigger(int triggerID)
        {
            if (this.inTriggers.Contains(triggerID))
            {
                this.inTriggers.Remove(triggerID);
            }
        }

        public bool isInTrigger(int triggerID)
        {
            return this.inTriggers.Contains(triggerID);
        }

        public Defined.GameDirection GameDirection
        {
            get
            {
                return this.m_gameDirection;
            }
            set
            {
                this.m_gameDirection = value;
            }
        }

        public void CreateTeamPoints()
        {
            // The child named point serves as a template. Each member of each attack type gets its
            // own clone at the anchor's origin, assigned as its BoundPoint, and the member is
            // moved onto it.
            Transform transform = base.GetTransform().Find("point");
            this.m_teamPoint = new Dictionary<Defined.AttackType, Transform[]>();
            Dictionary<Defined.AttackType, List<Character>> playerTeam = GameBattle.Instance.GetPlayerTeam();
            foreach (Defined.AttackType key in playerTeam.Keys)
            {
                int length = playerTeam[key].Count;
                Transform[] transformArr = new Transform[length];
                for (int i = 0; i < transformArr.Length; i++)
                {
                    transformArr[i] = UnityEngine.Object.Instantiate(transform.gameObject).transform;
                    transformArr[i].parent = base.GetTransform();
                    transformArr[i].localPosition = Vector3.zero;
                    transformArr[i].localRotation = Quaternion.identity;
                    transformArr[i].localScale = Vector3.one;
                    // Member i of an attack type is paired with clone i.
                    playerTeam[key][i].BoundPoint = transformArr[i];
                    playerTeam[key][i].GetTransform().position = transformArr[i].position;
                }
                this.m_teamPoint.Add(key, transformArr);
            }
            // The template is destroyed once the clones exist, so only the clones stored in
            // m_teamPoint remain.
            UnityEngine.Object.Destroy(transform.gameObject);
        }

        public void UpdateTeamPoint()
        {
            // Lays each attack type's points on a grid of 4 columns by 3 rows, 12 sites in all.
            // Each group is shifted along -X by its enum value times the radius, and jitter of up
            // to half a gap is added. For example, with radius 2 the column gap is 0.5 and the row
            // gap is 1/3. Site 6 of key 1 then has x = -2 - 2*0.5 = -3 minus up to 0.25, and y =
            // -0.5 + 1/3 plus up to 1/6.
            int countV = 4;
            int countH = 3;
            float gapV = this.SquadRadius;
            float gapH = this.SquadRadius * 0.25f;
            // The row span is fixed at 1 whatever the radius.
            gapH = 1;
            float distance = gapV * 3;
            float siteGapV = gapV / countV;
            float siteGapH = gapH / countH;
            int siteCount = countH * countV;
            float startX = 0;
            float startY = -gapH / 2;
            foreach (Defined.AttackType key in m_teamPoint.Keys)
            {
                if (m_teamPoint[key] != null && m_teamPoint[key].Length > 0)
                {
                    List<int> siteIndex = new List<int>();
                    // Sites are drawn without replacement; the list is filled whenever it is
                    // empty, so groups larger than 12 members reuse sites.
                    for (int i = 0; i < m_teamPoint[key].Length; i++)
                    {
                        if (siteIndex.Count == 0)
                        {
                            for (int s = 0; s < siteCount; s++)
                            {
                                siteIndex.Add(s);
                            }
                        }
                        int index = UnityEngine.Random.Range(0, siteIndex.Count);
                        int site = siteIndex[index];
                        float x = startX - ((int)key) * gapV - (site % countV) * siteGapV - UnityEngine.Random.Range(0, siteGapV / 2);
                        float y = startY + (site / countV) * siteGapH + UnityEngine.Random.Range(0, siteGapH / 2);
                        m_teamPoint[key][i].localPosition = new Vector3(x, y, 0);
                        siteIndex.RemoveAt(index);
                    }
                }
            }
        }
        
        public void BoundTeamPoint(Character chracter)
        {
        }

        /// <summary>
        /// True while a boss is on the field, so the squad holds there instead of walking on.
        /// </summary>
        public bool CheckBossShow(float step)
        {
            foreach (OMH2ActiveObject enemy in GameBattle.Instance.GetEnemyList())
            {
                // Only Enemy instances count, and a boss that is dead or not visible does not hold
                // the squad.
                if (enemy is Enemy && ((Enemy)enemy).isBoss && enemy.Alive() && enemy.isVisible)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Update acts on the first four states. Fight is only stored by the State setter.
        /// </summary>
        public enum SquadControllerStateType
        {
            SquadControllerStateIdle,
            SquadControllerStateMove,
            SquadControllerStateAttack,
            SquadControllerStateForward,
            SquadControllerStateFight
        }
    }
}
