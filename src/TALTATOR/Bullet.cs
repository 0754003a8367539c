/*
 * Wraps a projectile GameObject. Initialize caches its collider and a TimeToDestroy component, and
 * SetBullet places it and records the creator. Each Emit variant clears the trigger latch, starts
 * the fly animation for Spine sources, activates the object and hands motion to a movement
 * component. Contacts reach TriggerEnter, which applies hitInfo as damage or healing for SINGLE
 * bullets or ends flight for MULTI bullets. HitEffect then removes non-penetrating bullets through
 * Destroy, which either hides the wrapper or destroys it and clears references.
 */
using UnityEngine;
using System;
using ActionReport = TALTATOR.HitResultInfo;

namespace TALTATOR
{
    public class Bullet : OMH2Object
    {
        /// <summary>
        /// None and Line share LINE's value, so a comparison against any of the three matches.
        /// </summary>
        public enum TRAJECTORY_TYPE
        {
            LINE,                                             // 直线
            PARABOLA,                                         // 抛物线
            Bezier,                                           // 贝塞尔曲线
            Tracking,                                         // 追踪
            Homming,                                          // 巡航
            None = LINE,
            Line = LINE,
        }

        public enum BULLET_DAMAGE_TYPE
        {
            SINGLE,
            MULTI,
            FROZEN,
        }

        public class BulletAttribute
        {
            public float speed;                               // 飞行的速度
            public float life;                                // 飞行的寿命时间
            public int effectHit;                             // 击中时的效果
            public TRAJECTORY_TYPE trajectoryType;            // 轨迹类型
            public BULLET_DAMAGE_TYPE damageType;             // 伤害类型
            public float damageRange;                         // 伤害半径（用于范围类子弹，0意味着子弹本身会有碰撞体）
            public bool isPenetrate;                          // 是否有穿透能力
        }

        /// <summary>
        /// Set by SetBullet; BulletTriggerScript compares against it to skip self hits, and the
        /// keepHorizontal Emit aims from its position.
        /// </summary>
        protected OMH2ActiveObject m_creator;
        public BulletAttribute attribute;
        protected Collider m_attackCollider;
        protected Spine.Unity.SkeletonAnimation m_skeletonAnimation;
        protected Spine.Unity.SkeletonAnimation m_skeletonAnimationHit;
        /// <summary>
        /// Name of the Spine animation most recently started by AnimationPlay; it stops the same
        /// animation from restarting and is checked by AnimationPlaying.
        /// </summary>
        private string m_crrentAnimationName;
        /// <summary>
        /// Previous animation name, updated each time AnimationPlay switches animations.
        /// </summary>
        private string m_lastAnimationName;
        public string flyAnimName;
        public string hitAnimName;

        private TimeToDestroy m_timeToDestroy;

        public bool bNeedGetHitinfo = true;
        /// <summary>
        /// Latch set by a MULTI trigger or a bomb blast and cleared by Emit; SINGLE hits never set
        /// it, so a penetrating SINGLE bullet can hit every target it enters.
        /// </summary>
        protected bool m_triggered;
        protected EffectBase m_hitEffect;
        public Defined.EffectSourceType sourceType;
        public bool isHeal { get; set; }
        public HitInfo hitInfo { get; set; }

        public Bullet()
        {
        }

        public Bullet(OMH2Object creator)
        {
        }

        public override void Initialize(GameObject prefab, string name)
        {
            base.Initialize(prefab, name);

            // TriggerEnter writes hitPoint into this instance and passes the same object to OnHit
            // or OnHeal, so any damage fields already on it travel with the bullet.
            hitInfo = new HitInfo();
            objectType = Defined.OBJECT_TYPE.OBJECT_TYPE_BULLET;
            m_attackCollider = GetGameObject().GetComponent<Collider>();
            m_timeToDestroy = GetGameObject().GetComponent<TimeToDestroy>();
            // Guarantees a TimeToDestroy exists, so SetTimeDestroy can always delegate to it.
            if (m_timeToDestroy == null)
            {
                m_timeToDestroy = GetGameObject().AddComponent<TimeToDestroy>();
            }
        }

        public virtual void SetBullet(OMH2ActiveObject creator, Vector3 position)
        {
            GetGameObject().transform.position = position;
            m_creator = creator;
        }

        public virtual void SetBullet(OMH2ActiveObject creator, Vector3 position, Quaternion rotation)
        {
            GetGameObject().transform.position = position;
            GetGameObject().transform.rotation = rotation;
            m_creator = creator;
        }

        public virtual void TriggerEnter(OMH2ActiveObject activeObj)
        {
            // Dead targets and bullets already latched by a MULTI trigger are ignored.
            if (!activeObj.Alive() || m_triggered)
            {
                return;
            }

            // Records the bullet's position at contact as the hit point before dispatching.
            hitInfo.hitPoint = GetTransform().position;
            //伤害物体类型为单独与怪物碰撞一次
            if (attribute.damageType == BULLET_DAMAGE_TYPE.SINGLE)
            {
                if (activeObj != null && activeObj.Alive())
                {
                    // isHeal picks OnHeal over OnHit; either way HitEffect runs only when the
                    // returned report has isHit set, so a rejected hit leaves the bullet flying.
                    if (isHeal)
                    {
                        ActionReport rt = activeObj.OnHeal(hitInfo);
                        if (rt.isHit)
                        {
                            HitEffect();
                        }
                    }
                    else
                    {
                        ActionReport rt = activeObj.OnHit(hitInfo);
                        if (rt.isHit)
                        {
                            HitEffect();
                        }
                    }
                }
            }
            else if (attribute.damageType == BULLET_DAMAGE_TYPE.MULTI)
            {
                // MULTI bullets do not call OnHit on the contacted object here; they invoke the
                // LinearMove onTerminal callback, latch m_triggered and run HitEffect.
                LinearMove linearMove = GetGameObject().GetComponent<LinearMove>();
                if (linearMove != null)
                {
                    linearMove.onTerminal();
                }
                m_triggered = true;
                HitEffect();
            }
        }

        public virtual void HitEffect()
        {
            // Penetrating bullets survive hits; others go through Destroy with its default false,
            // which only deactivates the wrapper.
            if (!attribute.isPenetrate)
            {
                Destroy();
            }
        }

        public OMH2ActiveObject GetCreator()
        {
            return m_creator;
        }

        // ---- 设置飞行 / 位移
        protected virtual void Emit()
        {
            // Clearing the latch here lets a bullet that triggered earlier trigger again on its
            // next flight.
            m_triggered = false;

            if (sourceType == Defined.EffectSourceType.SPINE)
            {
                AnimationPlay(flyAnimName, true);
            }
        }

        // ---- 目前用的发射都是贴图都是朝右的，（因为绘制方面的原因）
        public virtual void Emit(float distanceLife, OMH2ActiveObject target, bool keepHorizontal)
        {
            Emit();

            Vector3 dir;
            // keepHorizontal aims from the creator's 2D position to the target's; otherwise the
            // bullet aims from itself to the target's effectPoint.
            if (keepHorizontal)
            {
                dir = target.GetPosition2D() - m_creator.GetPosition2D();
            }
            else
            {
                dir = new Vector2(target.effectPoint.position.x, target.effectPoint.position.y) - GetPosition2D();
            }

            // Vector2.Angle gives an unsigned 0 to 180 degree angle from +x, so the sign comes
            // from whether the target is below the bullet; dir (1,-1) gives 45, the target is
            // lower, and rot becomes -45.
            float rot = Vector2.Angle(Vector2.right, dir);
            if (target.GetPosition2D().y < GetPosition2D().y)
            {
                rot *= -1f;
            }
            // Only the z rotation is changed, which suits the right-facing sprites noted above.
            GetTransform().eulerAngles = new Vector3(GetTransform().eulerAngles.x, GetTransform().eulerAngles.y, rot);

            float speed = attribute.speed;
            LinearMove linearMove = GetGameObject().GetComponent<LinearMove>();
            // Requires a LinearMove on the prefab; speed comes from attribute.speed and
            // distanceLife is passed through unchanged.
            linearMove.Move(speed, dir, distanceLife);     // 直线， 以怪的位置发射

            // Activation follows the move setup here, while the parabola and Bezier variants
            // activate before calling Move.
            GetGameObject().SetActive(true);
        }

        // ---- 目前用的发射都是贴图都是朝右的，（因为绘制方面的原因）
        public virtual void Emit(float distanceLife, Vector3 direction)
        {
            Emit();

            // 设置方向
            float speed = attribute.speed;
            // Sets forward instead of the z angle, so this variant orients along direction in 3D.
            GetTransform().forward = direction;

            LinearMove linearMove = GetGameObject().GetComponent<LinearMove>();
            linearMove.Move(speed, direction, distanceLife);     // 直线， 以怪的位置发射

            GetGameObject().SetActive(true);
        }

        public virtual void EmitParabola(OMH2ActiveObject target)
        {
            Emit();

            GetGameObject().SetActive(true);

            float speed = attribute.speed;
            ParabolaMove parabolaMove = GetGameObject().GetComponent<ParabolaMove>();
            // Requires a ParabolaMove on the prefab and passes the target's GameObject instead of
            // a fixed point.
            parabolaMove.Move(target.GetGameObject(), speed);
        }

        public virtual void EmitParabola(Vector3 position)
        {
            Emit();

            GetGameObject().SetActive(true);

            float speed = attribute.speed;
            ParabolaMove parabolaMove = GetGameObject().GetComponent<ParabolaMove>();
            parabolaMove.Move(position, speed);
        }

        public virtual void EmitBezier(Vector3 position, float time = 1.0f)
        {
            Emit();

            GetGameObject().SetActive(true);

            ArrowPathBezier arrowBezier = GetGameObject().GetComponent<ArrowPathBezier>();
            // Only x and y of position are used; time defaults to 1.0.
            arrowBezier.Move(new Vector2(position.x, position.y), time);
        }


        public virtual void EmitBezier3D(Vector3 position, float time = 1.0f)
        {
            Emit();

            GetGameObject().SetActive(true);
            ArrowPathBezier3D arrowBezier = GetGameObject().GetComponent<ArrowPathBezier3D>();
            arrowBezier.Move(position,time);
        }

        public virtual void EmitBezier3D(OMH2ActiveObject target)
        {
            Emit();
            GetGameObject().SetActive(true);
            ArrowPathBezier3D arrowBezier = GetGameObject().GetComponent<ArrowPathBezier3D>();
            // Uses MoveVertical toward the target instead of a fixed point with a time.
            arrowBezier.MoveVertical(target);
        }

        /// <summary>
        /// 子弹跟踪目标
        /// </summary>
        /// <param name="target"></param>
        public virtual void EmitTracking(OMH2ActiveObject target)
        {
            Emit();
            // Faces the target once at launch; steering after that is left to TrackingMove.
            GetTransform().forward = target.GetTransform().position - GetTransform().position;

            GetGameObject().SetActive(true);
            TrackingMove trackingMove = GetGameObject().GetComponent<TrackingMove>();
            trackingMove.Move(
            target, attribute.speed);
        }

        public virtual void SetTimeDestroy(float time = -1.0f, bool doCallback = true)
        {
           
            // The default time of -1.0 and doCallback are passed to TimeToDestroy as they are.
            m_timeToDestroy.Destroy(time, doCallback);
        }
        //召唤物坠落时执行
        public virtual void OnLanding()
        {
            // Re-enables the attack collider, which BulletBomb turns off after a blast, and sets
            // sorting order 1.
            m_attackCollider.enabled = true;
            SetSortingOrder(1);
        }

        public override void Destroy(bool destroy = false)
        {
            // With true, the wrapper GameObject is destroyed and the cached references are nulled;
            // AnimationPlay and AnimationPlaying then return early because m_gameObject is null.
            // With false, the wrapper is only deactivated and all state is kept.
            if (destroy)
            {
                UnityEngine.Object.Destroy(m_wrapGameObject);
                m_wrapGameObject = null;
                m_gameObject = null;
                m_transform = null;
                m_creator = null;
                hitInfo = null;
            }
            else
            {
                m_wrapGameObject.SetActive(false);
            }
        }

        public void AnimationPlay(string name, bool loop)
        {
            // Empty names and destroyed bullets are ignored.
            if (name == null || name == string.Empty || m_gameObject == null)
                return;

            // Replaying the current name does nothing, so a looping animation is not restarted.
            if (m_crrentAnimationName == name)
                return;

            m_skeletonAnimation.loop = loop;
            m_lastAnimationName = m_crrentAnimationName;
            m_crrentAnimationName = name;
            // Resetting to the setup pose before setting track 0 stops bone state from the
            // previous animation carrying over.
            m_skeletonAnimation.skeleton.SetToSetupPose();
            m_skeletonAnimation.state.SetAnimation(0, name, loop);
        }

        public bool AnimationPlaying(string name)
        {
            if (name == null || name == string.Empty || m_gameObject == null)
                return false;

            if (m_skeletonAnimation == null || m_skeletonAnimation.state == null)
                return false;

            // Reports true only for the animation last started by AnimationPlay: looping ones
            // count as always playing, and non-looping ones count until track 0 reports
            // IsComplete.
            if (m_crrentAnimationName != name)
                return false;

            try
            {
                if (m_skeletonAnimation.loop)
                {
                    return true;
                }

                if (m_skeletonAnimation.state.GetCurrent(0).IsComplete)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public Spine.Unity.SkeletonAnimation GetSkeletonAnimation()
        {
            return m_skeletonAnimation;
        }
    }
}
