using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// An effect object that is shown when it starts emitting. It counts the time since the start
    /// so that subclasses can tell when a run is over.
    /// </summary>
    public class EffectBase : MonoBehaviour
    {
        protected float m_emitTimer;

        public bool isBegin { get; protected set; }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public virtual void StartEmit()
        {
            gameObject.SetActive(true);
            isBegin = true;
            m_emitTimer = 0f;
        }

        public virtual void StopEmit()
        {
            isBegin = false;
        }

        protected virtual void Update()
        {
            if (isBegin)
            {
                m_emitTimer += Time.deltaTime;
            }
        }
    }
}
