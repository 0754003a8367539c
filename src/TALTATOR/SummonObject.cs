/*
 * Base for timed summons. SetActive resets the existence time and shows the object; the overload
 * also sets the lifetime and position. Update adds each frame's time and calls DeActive once the
 * existence time reaches the lifetime. A lifetime of -1 never expires.
 */
using UnityEngine;


namespace TALTATOR
{
    public class SummonObject : Character
    {       
        //生存时间
        protected float m_lifeTime;
        //存在时间
        protected float m_existTime;
        //召唤物状态
        private bool m_isActive;

        public SummonObject()
        {
        }

        public virtual void SetActive()
        {
            m_isActive = true;
            m_existTime = 0;
            GetGameObject().SetActive(true);
        }
        public virtual void SetActive(float lifeTime, Vector3 pos)
        {
            SetActive();
            this.m_lifeTime = lifeTime;
            GetTransform().position = pos;
        }
        public virtual void DeActive()
        {
            m_existTime = 0;
            m_isActive = false;
            GetGameObject().SetActive(false);
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            m_existTime += deltaTime;
            // For example, with lifetime 3, frames adding up to 3 seconds trigger DeActive.
            // DeActive resets m_existTime to 0.
            if (m_lifeTime != -1 && m_existTime >= m_lifeTime)
            {
                DeActive();
            }
        }

        public virtual float GetExistTime()
        {
            return m_existTime;
        }

        public virtual bool isActive
        {
            get { return m_isActive; }
        }
    }
}
