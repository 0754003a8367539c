/*
 * Adds hit handling to the wrapped scene object: clamped hp and mp values, movement and facing
 * values, a string-keyed set of AI states run as a state machine, death and destroy events, and
 * pooled effect instances. Update runs UpdateFSM each frame. ChangeAIState and the ChangeTo
 * methods do not switch at once; they hand a successor to the current state through NextState, and
 * UpdateFSM applies it on its next pass. SwitchFSM, by contrast, exits and enters immediately. The
 * animation methods here are placeholders that subclasses override. Effects are pooled per config
 * index by CreateEffectBufferByIndex and shown by PlayEffectFromBuffer, which draws from the
 * BattleBufferManager pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    public abstract partial class OMH2ActiveObject : OMH2Object
    {
        private  int m_hp;

        public enum Clique
        {
            Player,
            Neutral,
            Computer,
        }
        private Clique sliqueaa;
        /// <summary>
        /// Visibility flag reported by isVisible. SetVisible stores it separately from activating
        /// the model, so an object can be active yet flagged as not visible.
        /// </summary>
        private bool m_visible;
        protected List<string> m_crrentAnimationName = new List<string>();
        protected List<string> m_lastAnimationName = new List<string>();
        /// <summary>
        /// Named states registered through AddAIState. OnHurt and OnDeath look up the names Hurt
        /// and Death here, and Destroy(true) and ClearAIState empty it.
        /// </summary>
        protected Dictionary<string, AIState> m_AIStateMap = new Dictionary<string, AIState>();
        /// <summary>
        /// Collider of the child named BoundMelee. It is set only if Initialize finds that child,
        /// and GetMeleeBounds and GetMeleePoint read it without a null check.
        /// </summary>
        private Collider2D m_meleeBound;
        private Defined.AttackType m_attackType;

        public delegate void OnDestroyDelegate();
        public event OnDestroyDelegate OnDestroyEvent;

        public delegate void OnDeathDelegate(OMH2ActiveObject obj);
        public event OnDeathDelegate OnDeathEvent;

        public Transform effectPoint;
        public Transform effectPointFoward;
        public Transform effectPointGround;
        public Transform effectPointUpHead;
        public Transform hpBarPoint;
        public Transform healBarPoint;

        private bool m_isMove;
        private bool m_isFire;

        protected float m_moveSpeed;

        protected float m_lastMoveSpeed;

        protected float m_originalMoveSpeed;

        private Defined.GameDirection m_gameDirection;

        /// <summary>
        /// Per-index effect pools owned by this object. It stays null until the first
        /// CreateEffectBufferByIndex call creates it.
        /// </summary>
        private Dictionary<int, OMH2ObjectBuffer> m_effectBuffer;

        /// <summary>
        /// State run by UpdateFSM; null leaves the machine idle.
        /// </summary>
        private AIState m_state;
        /// <summary>
        /// State left most recently. It is not updated when the state being left is enterOnly, so
        /// ChangeToLastAIState never returns to such a state.
        /// </summary>
        private AIState m_lastState;
        public AIState m_defaultState;

        /// <summary>
        /// Outgoing hit description whose source is set to this object in Initialize; Destroy(true)
        /// clears it.
        /// </summary>
        public HitInfo hitInfo { get; set; }

        /// <summary>
        /// Value hp held just before its most recent assignment.
        /// </summary>
        public int hpLast { get; set; }

        public virtual int hp
        {
            get { return m_hp; }
            // The setter records the previous value in hpLast, then clamps the new value into [0,
            // hpMax], so hpMax must already be set. For example, with hpMax 100 and hp 30,
            // assigning -20 leaves hpLast 30 and hp 0, and assigning 150 gives hp 100.
            set
            {
                hpLast = hp;
                m_hp = value;
                m_hp = Mathf.Clamp(m_hp, 0, hpMax);
            }
        }

        public int hpMax { get; set; }

        public int mp { get; set; }

        public int mpMax { get; set; }

        public Clique clique
        {
            get { return sliqueaa; }
            set { sliqueaa = value; }
        }

        /// <summary>
        /// The base instantiation runs first because the BoundMelee lookup needs the wrapper
        /// transform it creates. Unlike the other overload, this one does not search for the bar
        /// points, so hpBarPoint and healBarPoint keep whatever was assigned to them.
        /// </summary>
        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);
            var meleeBoundTf = GetTransform().Find("BoundMelee");
            if (meleeBoundTf != null)
            {
                m_meleeBound = meleeBoundTf.gameObject.GetComponent<Collider2D>();
            }
            hitInfo = new HitInfo();
            hitInfo.source = this;
            SetVisible(true, true);
        }

        /// <summary>
        /// Wraps an existing scene object. The bar points are searched under the model transform,
        /// which is the model child if there is one, and are set to null when those children are
        /// absent.
        /// </summary>
        public override void Initialize(GameObject gameObject)
        {
            base.Initialize(gameObject);
            var meleeBoundTf = GetTransform().Find("BoundMelee");
            if (meleeBoundTf != null)
            {
                m_meleeBound = meleeBoundTf.gameObject.GetComponent<Collider2D>();
            }
            hpBarPoint = m_transform.Find("hpBarPoint");
            healBarPoint = m_transform.Find("healBarPoint");
            hitInfo = new HitInfo();
            hitInfo.source = this;
            SetVisible(true, true);
        }

        /// <summary>
        /// The base Initialize calls this before this class's own setup runs, and it loads nothing
        /// for this type.
        /// </summary>
        protected override void LoadResources()
        {
        }

        /// <summary>
        /// Fraction of hpMax remaining; for example, 25 of 200 gives 0.125. The float cast avoids
        /// integer division, which would give 0.
        /// </summary>
        public float hpPercent
        {
            get { return hp / (float)hpMax; }
        }

        public virtual HitInfo GetHitInfo()
        {
            return hitInfo;
        }

        /// <summary>
        /// Advances the state machine, then zeroes the X Euler angle of the wrapper transform while
        /// keeping Y and Z.
        /// </summary>
        public override void Update(float deltaTime)
        {
            UpdateFSM(deltaTime);

            GetModelTransform().eulerAngles = new Vector3(0, GetModelTransform().eulerAngles.y, GetModelTransform().eulerAngles.z);
        }

        /// <summary>
        /// OnHit and OnHeal use this to ignore dead targets. Because hp is clamped at 0, any damage
        /// that brings it to 0 counts as death.
        /// </summary>
        public virtual bool Alive()
        {
            return hp > 0;
        }

        public virtual bool isVisible
        {
            get { return m_visible; }
        }

        public virtual void SetVisible(bool visible, bool modelVisible = true)
        {
            m_visible = visible;
            m_gameObject.SetActive(modelVisible);
        }

        /// <summary>
        /// Refills hp to hpMax and reapplies the layer last assigned through Layer.
        /// </summary>
        public virtual void Reset()
        {
            hp = hpMax;
            GetGameObject().layer = m_gameLayer;
        }

        /// <summary>
        /// With destroy true, this destroys the wrapper, drops the AI states and nulls the
        /// references, so the object cannot be used again. Otherwise it only deactivates the
        /// wrapper, keeping states and references for reactivation.
        /// </summary>
        public override void Destroy(bool destroy = false)
        {
            if (destroy)
            {
                GameObject.Destroy(m_wrapGameObject);
                RemoveAllAIState();
                m_wrapGameObject = null;
                m_gameObject = null;
                m_transform = null;
                hitInfo = null;
            }
            else
            {
                m_wrapGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The setter saves the old speed into LastMoveSpeed and clamps negative values to 0. For
        /// example, going from 3 and assigning -1 leaves LastMoveSpeed 3 and MoveSpeed 0.
        /// </summary>
        public virtual float MoveSpeed
        {
            get { return m_moveSpeed; }
            set
            {
                LastMoveSpeed = m_moveSpeed;
                m_moveSpeed = value;
                m_moveSpeed = Mathf.Max(m_moveSpeed, 0);
            }
        }

        public virtual float LastMoveSpeed
        {
            get { return m_lastMoveSpeed; }
            set
            {
                m_lastMoveSpeed = value;
            }
        }

        public virtual float OriginalMoveSpeed
        {
            get { return m_originalMoveSpeed; }
            set
            {
                m_originalMoveSpeed = value;
            }
        }

        public virtual Vector3 FaceDirection
        {
            get { return m_faceDirection; }
            set
            {
                m_faceDirection = value;
            }
        }

        public virtual Vector3 MoveDirection
        {
            get { return m_moveDirection; }
            set
            {
                m_moveDirection = value;
            }
        }

        public virtual Vector3 MoveTargetPosition
        {
            get { return m_moveTargetPosition; }
            set
            {
                m_moveTargetPosition = value;
            }
        }

        public Defined.GameDirection Direction
        {
            get { return m_gameDirection; }
            set { m_gameDirection = value; }
        }

        public virtual bool isMove
        {
            get
            {
                return m_isMove;
            }
            set
            {
                m_isMove = value;
            }
        }

        public virtual bool isFire
        {
            get { return m_isFire; }
            set { m_isFire = value; }
        }

        /// <summary>
        /// The base hit handling does not change hp; it only reports whether the target is alive. A
        /// dead target gets a new result whose isHit is left unset.
        /// </summary>
        public virtual HitResultInfo OnHit(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            if (!Alive())
            {
                return result;
            }
            result.isHit = true;
            return result;
        }

        /// <summary>
        /// Uses the same alive check as OnHit, but a successful result also names this object as
        /// its target.
        /// </summary>
        public virtual HitResultInfo OnHeal(HitInfo hitInfo)
        {
            HitResultInfo result = new HitResultInfo();
            if (!Alive())
            {
                return result;
            }
            result.isHit = true;
            result.target = this;
            return result;
        }

        /// <summary>
        /// When true, switches at once to the state registered as Hurt. When false, keeps the
        /// current state and only plays the non-looping Under_fire animation, which has no effect
        /// unless a subclass overrides AnimationPlay.
        /// </summary>
        public virtual void OnHurt(bool switchHurtState)
        {
            if (switchHurtState)
            {
                SwitchFSM(GetAIState("Hurt"));
            }
            else
            {
                AnimationPlay("Under_fire", false);
            }
        }

        /// <summary>
        /// Enters the Death state before raising OnDeathEvent, so listeners already see the object
        /// in that state. If no Death state is registered, GetAIState returns null and SwitchFSM
        /// leaves the machine without a current state.
        /// </summary>
        public virtual void OnDeath()
        {
            SwitchFSM(GetAIState("Death"));
            if (OnDeathEvent != null)
            {
                OnDeathEvent.Invoke(this);
            }
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void OnDeathOver()
        {
        }

        /// <summary>
        /// Empty hook for subclasses to react to the result of their own hit.
        /// </summary>
        public virtual void HitResult(HitResultInfo result)
        {
        }

        /// <summary>
        /// One-shot successor that ChangeToDefaultAIState and ChangeToLastAIState prefer over their
        /// usual targets. Each of them clears it once it has been queued.
        /// </summary>
        public AIState autoNextState { get; set; }

        public AIState CurrentState
        {
            get
            {
                return m_state;
            }
        }

        /// <summary>
        /// Registers the state under name, or replaces the entry already there.
        /// </summary>
        protected void AddAIState(string name, AIState state)
        {
            if (m_AIStateMap.ContainsKey(name))
            {
                m_AIStateMap[name] = null;
                m_AIStateMap[name] = state;
            }
            else
            {
                m_AIStateMap.Add(name, state);
            }
        }

        protected void RemoveAIState(string name)
        {
            m_AIStateMap.Remove(name);
        }

        protected void RemoveAllAIState()
        {
            m_AIStateMap.Clear();
        }

        /// <summary>
        /// Updates the current state, then asks it for its successor. A transition happens only
        /// when NextState() returns a different reference. The old state is exited before the new
        /// one is entered, and it is kept as m_lastState unless it is enterOnly. A null successor
        /// exits the current state and leaves the machine idle until SwitchFSM sets a state.
        /// </summary>
        protected virtual void UpdateFSM(float deltaTime)
        {
            if (m_state != null)
            {
                m_state.Update(deltaTime);
                AIState nextState = m_state.NextState();
                if (!ReferenceEquals(nextState, m_state))
                {
                    m_state.Exit();
                    if (!m_state.enterOnly)
                    {
                        m_lastState = m_state;
                    }
                    m_state = nextState;
                    if (m_state != null)
                    {
                        m_state.Enter();
                    }
                }
            }
        }

        /// <summary>
        /// Switches immediately instead of waiting for UpdateFSM. It records and exits the current
        /// state, then hands the new state itself to its NextState, the same call ChangeAIState
        /// uses to queue a successor, before calling Enter. Passing null exits the current state
        /// and leaves the machine idle.
        /// </summary>
        public virtual void SwitchFSM(AIState state)
        {
            if (m_state != null)
            {
                if (!m_state.enterOnly)
                {
                    m_lastState = m_state;
                }
                m_state.Exit();
                m_state = null;
            }
            m_state = state;
            if (m_state != null)
            {
                m_state.NextState(state);
                m_state.Enter();
            }
        }

        /// <summary>
        /// Queues the change rather than performing it: the target goes to the current state's
        /// NextState and takes effect on the next UpdateFSM, so a current state must exist. Only a
        /// name missing from the map falls back to m_defaultState. A registered name whose state is
        /// null or inactive returns false with no fallback. Returns true when something was queued.
        /// </summary>
        public virtual bool ChangeAIState(string stateName, bool useDefaul = true )
        {
            if (m_AIStateMap.ContainsKey(stateName))
            {
                AIState toAiState = m_AIStateMap[stateName];
                if (toAiState != null && toAiState.active)
                {
                    m_state.NextState(toAiState);
                    return true;
                }
            }
            else if (useDefaul)
            {
                if (m_defaultState != null)
                {
                    m_state.NextState(m_defaultState);
                    return true;
                }
                else
                {
                    Debug.Log(GetGameObject().name + " default state is null!!");
                }
            }
            return false;
        }

        /// <summary>
        /// Queues the change in the same way as the string overload. Here, though, a null or
        /// inactive state does fall back to m_defaultState when useDefaul is true.
        /// </summary>
        public virtual bool ChangeAIState(AIState state, bool useDefaul = true)
        {
            if (state != null && state.active)
            {
                m_state.NextState(state);
                return true;
            }
            else if (useDefaul)
            {
                if (m_defaultState != null)
                {
                    m_state.NextState(m_defaultState);
                    return true;
                }
                else
                {
                    Debug.Log(GetGameObject().name + " default state is null!!");
                }
            }
            return false;
        }

        public virtual void SetDefaultAIState(AIState state)
        {
            m_defaultState = state;
        }

        /// <summary>
        /// Queues autoNextState if it is set and clears it; otherwise queues the default state.
        /// This also requires a current state.
        /// </summary>
        public virtual void ChangeToDefaultAIState()
        {
            if (autoNextState != null)
            {
                m_state.NextState(autoNextState);
                autoNextState = null;
            }
            else if (m_defaultState != null)
            {
                m_state.NextState(m_defaultState);
            }
            else
            {
                Debug.Log("Change to default AI is faild because the dufault AIState is null!!");
            }
        }

        /// <summary>
        /// Order of preference is autoNextState, then the last state that was not enterOnly, then
        /// the default state. For example, moving from Idle into an enterOnly Hurt state leaves
        /// m_lastState as Idle, so calling this from Hurt queues Idle.
        /// </summary>
        public virtual void ChangeToLastAIState()
        {
            if (autoNextState != null)
            {
                m_state.NextState(autoNextState);
                autoNextState = null;
            }
            else if (m_lastState != null)
            {
                m_state.NextState(m_lastState);
            }
            else if (m_defaultState != null)
            {
                m_state.NextState(m_defaultState);
            }
            else
            {
                Debug.Log("Change to last AIState error!!");
            }
        }

        /// <summary>
        /// Logs and returns null for an unknown name. OnHurt and OnDeath pass the result straight
        /// to SwitchFSM.
        /// </summary>
        public virtual AIState GetAIState(string name)
        {
            if (m_AIStateMap.ContainsKey(name))
            {
                return m_AIStateMap[name];
            }
            Debug.Log("Get ai state error!! + " + name);
            return null;
        }

        public virtual AIState GetCurrentAIState()
        {
            return m_state;
        }

        public virtual AIState GetLastAIState()
        {
            return m_lastState;
        }

        public virtual AIState GetDefaultAIState()
        {
            return m_defaultState;
        }

        /// <summary>
        /// Empties only the registry; the current, last and default states stay referenced, and the
        /// current one keeps being updated.
        /// </summary>
        public virtual void ClearAIState()
        {
            m_AIStateMap.Clear();
        }

        /// <summary>
        /// The animation methods from here on are placeholders for subclasses. The play and playing
        /// checks return false, HasAnimation reports true for any name, AnimationLength reports 1,
        /// and the rest return without effect.
        /// </summary>
        public virtual bool AnimationPlay(string name, bool loop, float checkPlayTime = -1)
        {
            return false;
        }

        public virtual bool AnimationPlay(List<string> animationNames, bool loop, float checkPlayTime = -1)
        {
            return false;
        }

        public virtual void AnimationPlayDirect(string name, bool loop)
        {
            if (string.IsNullOrEmpty(name))
                return;
        }

        public virtual bool AnimationPlay(string name, bool loop, bool cut)
        {
            return false;
            
        }

        public virtual void AnimationStop(string name)
        {
            if (name == null || name == string.Empty || m_gameObject == null)
                return;
        }

        public virtual bool AnimationPlaying(string name)
        {
            return false;
        }

        public virtual bool HasAnimation(string animName)
        {
            return true;
        }

        public virtual void AnimationStop()
        {
        }

        public virtual void AnimationCrossFade(string name, bool loop, bool clamp = false, float fadeLength = 0.2f)
        {
            if (name == null || name == string.Empty || m_gameObject == null)
                return;
        }

        public virtual float AnimationLength(string name)
        {
            return 1;
        }

        public virtual void SetAnimationSpeed(string name, float speed)
        {
            if (name == null || name == string.Empty || m_gameObject == null)
                return;
        }

        public virtual Transform GetMoveTransform()
        {
            return GetTransform();
        }

        /// <summary>
        /// Returns the world-space bounds of the BoundMelee collider. It requires that child to
        /// have been found in Initialize; otherwise m_meleeBound is null and this throws.
        /// </summary>
        public virtual Bounds GetMeleeBounds()
        {
            return m_meleeBound.bounds;
        }

        /// <summary>
        /// Faces left (FlipX true, Direction Left) when this object is to the right of the target,
        /// and faces right otherwise, including when both share the same x. FaceDirection receives
        /// the unnormalised offset to the target.
        /// </summary>
        public virtual void FaceTo(OMH2ActiveObject target)
        {
            if (GetTransform().position.x > target.GetTransform().position.x)
            {
                FlipX = true;
                Direction = Defined.GameDirection.Left;
            }
            else
            {
                FlipX = false;
                Direction = Defined.GameDirection.Right;
            }
            FaceDirection = target.GetTransform().position - GetTransform().position;
        }
        
        /// <summary>
        /// Uses the unsigned angle, from 0 to 180 degrees, between the XY part of dir and the +X
        /// axis, and flips at 90 or more. For example, (-1, 1) gives 135 and flips, (0, 1) gives 90
        /// and flips, and (1, -1) gives 45 and does not. Direction is left unchanged.
        /// </summary>
        public virtual void FaceToDirection(UnityEngine.Vector3 dir)
        {
            float angle = UnityEngine.Vector2.Angle(UnityEngine.Vector2.right, (UnityEngine.Vector2)dir);
            FlipX = angle >= 90;
            FaceDirection = dir;
        }

        /// <summary>
        /// Sets only FlipX. Unlike the target overload, it leaves Direction and FaceDirection as
        /// they are.
        /// </summary>
        public virtual void FaceTo(Vector3 position)
        {
            if (GetTransform().position.x > position.x)
            {
                FlipX = true;
            }
            else
            {
                FlipX = false;
            }
        }

        /// <summary>
        /// Returns a point beside this object on the side facing the target, offset along x by half
        /// the width of the melee bounds. With Util.s_zAxis set, y is this object's y plus the
        /// squared vertical distance divided by the squared full distance; otherwise y is the
        /// target's y. For example, with self at (0,0), target at (3,4) and bounds width 2, x is 1
        /// and y is 16/25 = 0.64 with s_zAxis, or 4 without it.
        /// </summary>
        public virtual Vector3 GetMeleePoint(OMH2ActiveObject target)
        {
            Vector3 returnPoint = GetTransform().position;
            if (GetTransform().position.x < target.GetTransform().position.x)
            {
                float dis = GetTransform().position.y - target.GetTransform().position.y;
                float cos = dis * dis / (target.GetTransform().position - GetTransform().position).sqrMagnitude;
                float orignY = returnPoint.y + cos;
                if (!Util.s_zAxis)
                {
                    orignY = target.GetTransform().position.y;
                }
                returnPoint = new Vector3(returnPoint.x + (GetMeleeBounds().max.x - GetMeleeBounds().min.x) / 2, orignY, returnPoint.z);
            }
            else
            {
                float dis = GetTransform().position.y - target.GetTransform().position.y;
                float cos = dis * dis / (target.GetTransform().position - GetTransform().position).sqrMagnitude;
                float orignY = returnPoint.y + cos;
                if (!Util.s_zAxis)
                {
                    orignY = target.GetTransform().position.y;
                }
                returnPoint = new Vector3(returnPoint.x - (GetMeleeBounds().max.x - GetMeleeBounds().min.x) / 2, orignY, returnPoint.z);
            }
            return returnPoint;
        }

        public virtual Defined.AttackType AttackType
        {
            get { return m_attackType; }
            set { m_attackType = value; }
        }

        /// <summary>
        /// Raises OnDestroyEvent. This class's Destroy does not call it.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (OnDestroyEvent != null)
            {
                OnDestroyEvent.Invoke();
            }
        }

        /// <summary>
        /// Builds a pool of inactive copies of the effect configured at index and adds them to
        /// m_effectBuffer. An index of -1 or a null config returns null and creates nothing. A
        /// count of -1 uses the configured bufferNum. When accumulate is set, nothing is created
        /// once the existing pool for index is larger than it; for example, accumulate 8 against a
        /// pool of Size 10 returns null. Returns the last copy made, or null if the loop made none.
        /// </summary>
        public GameObject CreateEffectBufferByIndex(int index, int count = -1, int accumulate = -1)
        {
            if (index == -1)
            {
                return null;
            }
            if (m_effectBuffer == null)
            {
                m_effectBuffer = new Dictionary<int, OMH2ObjectBuffer>();
            }
            if (accumulate != -1 && m_effectBuffer.ContainsKey(index) && m_effectBuffer[index].Size > accumulate)
            {
                return null;
            }
            DataConf.EffectData effectData = DataCenter.Conf().GetEffectDataByIndex(index);
            if (effectData == null)
            {
                return null;
            }
            int bufferSize = count == -1 ? effectData.bufferNum : count;

            // Each call creates its own root object, named after the effect file, under the shared
            // effect root. Pools merged for one index therefore span several roots.
            GameObject bufferRoot = new GameObject();
            bufferRoot.name = effectData.fileName;
            bufferRoot.transform.SetParent(BattleBufferManager.s_effectObjectRoot.transform);
            GameObject lastObj = null;
            OMH2ObjectBuffer objectBuffer = new OMH2ObjectBuffer(bufferSize);
            for (int i = 0; i < objectBuffer.Size; i++)
            {
                OMH2HalfStaticObject halfStaticObject = new OMH2HalfStaticObject();
                lastObj = GameObject.Instantiate(FileManager.loadBattleEffectFroemAB(effectData.fileName));
                halfStaticObject.Initialize(lastObj);
                // Copies receive a TimeAutoDestroy only when the config gives a playTime other
                // than -1. PlayEffectFromBuffer relies on that component whenever its time
                // argument is not -1.
                if (effectData.playTime != -1)
                {
                    TimeAutoDestroy timeAutoDestroy = halfStaticObject.GetGameObject().AddComponent<TimeAutoDestroy>();
                    timeAutoDestroy.TimeDestroy(effectData.playTime, false);
                    if (effectData.sourceType == Defined.EFFECT_SOURCE_TYPE_PARTCLE)
                    {
                        EffectParticleControl tmpControl = halfStaticObject.GetGameObject().GetComponent<EffectParticleControl>();
                        if (tmpControl == null)
                        {
                            halfStaticObject.GetGameObject().AddComponent<EffectParticleControl>();
                        }
                    }
                }
                halfStaticObject.GetGameObject().transform.SetParent(bufferRoot.transform);
                halfStaticObject.GetGameObject().name = effectData.fileName;
                halfStaticObject.GetGameObject().SetActive(false);
                objectBuffer.AddObj(halfStaticObject);
            }
            // A later call for the same index appends to the existing pool instead of replacing
            // it.
            if (m_effectBuffer.ContainsKey(index))
            {
                m_effectBuffer[index].AddBuffer(objectBuffer);
            }
            else
            {
                m_effectBuffer.Add(index, objectBuffer);
            }
            return lastObj;
        }

        /// <summary>
        /// Takes an object from this object's own pool. m_effectBuffer must already exist, so
        /// CreateEffectBufferByIndex has to run first. An unknown index gives null.
        /// </summary>
        public OMH2HalfStaticObject GetEffectFromBuffer(int index)
        {
            if (m_effectBuffer.ContainsKey(index))
            {
                OMH2HalfStaticObject obj = m_effectBuffer[index].GetObject() as OMH2HalfStaticObject;
                return obj;
            }
            return null;
        }

        /// <summary>
        /// Draws from the BattleBufferManager pool, not from m_effectBuffer. A time of -1 disables
        /// any TimeAutoDestroy so the effect stays; a positive time schedules removal after that
        /// time; any other value calls TimeDestroy() with its defaults. With bindObject, the effect
        /// is parented first and then placed at the world position. Returns the activated object,
        /// or null for index -1 or an empty pool.
        /// </summary>
        public GameObject PlayEffectFromBuffer(int index, Vector3 position, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            if (index == -1)
            {
                return null;
            }
            OMH2HalfStaticObject effectObject = BattleBufferManager.Instance.GetEffectFromBuffer(index);
            if (effectObject != null)
            {
                if (bindObject != null)
                {
                    effectObject.GetTransform().SetParent(bindObject);
                    effectObject.GetTransform().position = position;
                }
                else
                {
                    effectObject.GetTransform().position = position;
                }
                TimeAutoDestroy timeAutoDestroy = effectObject.GetGameObject().GetComponent<TimeAutoDestroy>();
                if (time != -1)
                {
                    timeAutoDestroy.enabled = true;
                    if (time > 0)
                    {
                        timeAutoDestroy.TimeDestroy(time, false);
                    }
                    else
                    {
                        timeAutoDestroy.TimeDestroy();
                    }
                }
                else if (null != timeAutoDestroy)
                {
                    timeAutoDestroy.enabled = false;
                }
                effectObject.GetGameObject().SetActive(true);
                // EffectBase, when present, is told to start emitting only after the object has
                // been activated.
                EffectBase effectBase = effectObject.GetGameObject().GetComponent<EffectBase>();
                if (effectBase != null)
                {
                    effectBase.StartEmit();
                }
                return effectObject.GetGameObject();
            }
            return null;
        }
        /// <summary>
        /// Works like the overload above, but also points the effect's forward axis along
        /// direction, and only when it is not bound to a parent.
        /// </summary>
        public GameObject PlayEffectFromBuffer(int index, Vector3 position, Vector3 direction, float time = -1, Transform bindObject = null, bool playAudio = true)
        {
            if (index == -1)
            {
                return null;
            }
            OMH2HalfStaticObject effectObject = BattleBufferManager.Instance.GetEffectFromBuffer(index);
            if (effectObject != null)
            {
                if (bindObject != null)
                {
                    effectObject.GetTransform().SetParent(bindObject);
                    effectObject.GetTransform().position = position;
                }
                else
                {
                    effectObject.GetTransform().position = position;
                    effectObject.GetTransform().forward = direction;
                }
                TimeAutoDestroy timeAutoDestroy = effectObject.GetGameObject().GetComponent<TimeAutoDestroy>();
                if (time != -1)
                {
                    timeAutoDestroy.enabled = true;
                    if (time > 0)
                    {
                        timeAutoDestroy.TimeDestroy(time, false);
                    }
                    else
                    {
                        timeAutoDestroy.TimeDestroy();
                    }
                }
                else if (null != timeAutoDestroy)
                {
                    timeAutoDestroy.enabled = false;
                }
                effectObject.GetGameObject().SetActive(true);
                EffectBase effectBase = effectObject.GetGameObject().GetComponent<EffectBase>();
                if (effectBase != null)
                {
                    effectBase.StartEmit();
                }
                return effectObject.GetGameObject();
            }
            return null;
        }

        /// <summary>
        /// Also applies a local scale in both branches. Its time defaults to 0 rather than -1, so
        /// by default TimeDestroy() is called with its defaults instead of the timer being
        /// disabled.
        /// </summary>
        public GameObject PlayEffectFromBuffer(int index,
            Vector3 position,
            Vector3 direction,
            Vector3 scale,
            float time = 0,
            Transform bindObject = null,
            bool playAudio = true)
        {
            if (index == -1)
            {
                return null;
            }
            OMH2HalfStaticObject effectObject = BattleBufferManager.Instance.GetEffectFromBuffer(index);
            if (effectObject != null)
            {
                if (bindObject != null)
                {
                    effectObject.GetTransform().SetParent(bindObject);
                    effectObject.GetTransform().position = position;
                    effectObject.GetTransform().localScale = scale;
                }
                else
                {
                    effectObject.GetTransform().position = position;
                    effectObject.GetTransform().forward = direction;
                    effectObject.GetTransform().localScale = scale;
                }
                TimeAutoDestroy timeAutoDestroy = effectObject.GetGameObject().GetComponent<TimeAutoDestroy>();
                if (time != -1)
                {
                    timeAutoDestroy.enabled = true;
                    if (time > 0)
                    {
                        timeAutoDestroy.TimeDestroy(time, false);
                    }
                    else
                    {
                        timeAutoDestroy.TimeDestroy();
                    }
                }
                else if (null != timeAutoDestroy)
                {
                    timeAutoDestroy.enabled = false;
                }
                effectObject.GetGameObject().SetActive(true);
                EffectBase effectBase = effectObject.GetGameObject().GetComponent<EffectBase>();
                if (effectBase != null)
                {
                    effectBase.StartEmit();
                }
                return effectObject.GetGameObject();
            }
            return null;
        }
    }
}
