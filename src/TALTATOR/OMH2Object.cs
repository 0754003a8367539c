/*
 * Wraps a Unity GameObject for game logic. Initialize either instantiates a prefab or adopts an
 * existing object as the wrapper, takes its child named model (or the wrapper itself) as the
 * model, assigns an id from a shared counter, and binds the wrapper back to this instance through
 * an OMH2BindObject component. GetGameObject, GetTransform and GetModelTransform all return the
 * wrapper, while SetSortingOrder works on the model object. Destroy either tears the wrapper down
 * or just deactivates it.
 */
using UnityEngine;

namespace TALTATOR
{
    public abstract class OMH2Object
    {
        protected GameObject m_wrapGameObject;
        protected Transform m_wrapTransform;
        protected GameObject m_gameObject;
        protected Transform m_transform;
        private bool m_flipX;
        /// <summary>
        /// Layer remembered by the Layer setter so that OMH2ActiveObject.Reset can reapply it.
        /// </summary>
        protected int m_gameLayer;

        public Defined.OBJECT_TYPE objectType { get; set; }
        public static class ObjectType { public const Defined.OBJECT_TYPE Role = Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER; } // the squad battle's name of a hero

        public string name { get; set; }

        public string modelName { get; set; }

        /// <summary>
        /// Counter shared by all instances; each Initialize call takes its current value for id.
        /// </summary>
        public static int idCounter { get; set; }

        public int id { get; set; }

        public bool initialized { get; set; }

        /// <summary>
        /// Appends the id to the wrapper's name, so instances of one prefab get distinct names.
        /// LoadResources runs after binding and before initialized is set.
        /// </summary>
        public virtual void Initialize(GameObject prefab, string name)
        {
            id = idCounter++;
            this.name = name;
            m_gameObject = null;
            m_wrapGameObject = GameObject.Instantiate(prefab);
            m_wrapGameObject.name = name + id;
            m_wrapTransform = m_wrapGameObject.transform;
            Transform t = m_wrapTransform.Find("model");
            if (t != null)
            {
                m_gameObject = t.gameObject;
            }
            else
            {
                m_gameObject = m_wrapGameObject;
            }
            m_transform = m_gameObject.transform;
            id++;
            OMH2BindObject ao = m_wrapGameObject.GetComponent<OMH2BindObject>();
            if (ao == null)
            {
                ao = m_wrapGameObject.AddComponent<OMH2BindObject>();
            }
            ao.BindObject(m_wrapGameObject, this);
            LoadResources();
            initialized = true;
        }

        /// <summary>
        /// Adopts gameObject without copying it, and renames it in place by appending the id.
        /// </summary>
        public virtual void Initialize(GameObject gameObject)
        {
            id = idCounter++;
            m_gameObject = null;
            m_wrapGameObject = gameObject;
            m_wrapGameObject.name = gameObject.name + id;
            m_wrapTransform = m_wrapGameObject.transform;
            Transform t = m_wrapTransform.Find("model");
            if (t != null)
            {
                m_gameObject = t.gameObject;
            }
            else
            {
                m_gameObject = m_wrapGameObject;
            }
            m_transform = m_gameObject.transform;
            id++;
            OMH2BindObject ao = gameObject.GetComponent<OMH2BindObject>();
            if (ao == null)
            {
                ao = gameObject.AddComponent<OMH2BindObject>();
            }
            ao.BindObject(m_wrapGameObject, this);
            LoadResources();
            initialized = true;
        }

        protected virtual void LoadResources()
        {
        }

        public virtual void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Returns the wrapper, not the model child.
        /// </summary>
        public GameObject GetGameObject()
        {
            return m_wrapGameObject;
        }

        public Transform GetTransform()
        {
            return m_wrapTransform;
        }

        public Vector2 GetPosition2D()
        {
            return new Vector2(m_wrapTransform.position.x, m_wrapTransform.position.y);
        }

        public int Layer
        {
            get { return GetGameObject().layer; }
            set
            {
                m_gameLayer = value;
                GetGameObject().layer = value;
            }
        }

        /// <summary>
        /// Rotates only when the vertical gap is under 0.2 units. For example, a gap of 0.5 leaves
        /// the rotation unchanged and only logs a warning.
        /// </summary>
        public void LookAt(Transform target)
        {
            float disY = GetTransform().position.y - target.position.y;
            if (Mathf.Abs(disY) < 0.2f)
            {
                GetTransform().LookAt(target.position);
            }
            else
            {
                Debug.LogWarning("----------LookAt!!----disY: " + disY);
            }
        }

        public Transform GetModelTransform()
        {
            return m_wrapTransform;
        }

        /// <summary>
        /// With destroy true, this removes the wrapper and nulls the references; false only
        /// deactivates the wrapper, so it can be reactivated.
        /// </summary>
        public virtual void Destroy(bool destroy = false)
        {
            if (destroy)
            {
                GameObject.Destroy(m_wrapGameObject);
                m_gameObject = null;
                m_transform = null;
                m_wrapGameObject = null;
            }
            else
            {
                m_wrapGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Setting true applies a fixed rotation to the wrapper and false restores identity;
        /// OMH2ActiveObject.Update later zeroes the X angle.
        /// </summary>
        public virtual bool FlipX
        {
            get { return m_flipX; }
            set
            {
                m_flipX = value;
                if (m_flipX)
                {
                    GetTransform().rotation = new Quaternion(0, 180, 0, 1);
                }
                else
                {
                    GetTransform().rotation = Quaternion.identity;
                }
            }
        }

        /// <summary>
        /// Changes only a Renderer on the model object itself, not on its children; if there is no
        /// renderer, nothing changes.
        /// </summary>
        public virtual void SetSortingOrder(int order)
        {
            Renderer tmpRenderer = m_gameObject.GetComponent<Renderer>();
            if(tmpRenderer != null)
            {
                tmpRenderer.sortingOrder = order;
            }
        }
    }
}
