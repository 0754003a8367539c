/*
 * Holds an OMH2Object on a Unity component and advances it every frame by passing Time.deltaTime
 * to its Update method.
 */
using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// 绑定对象
    /// </summary>
    public class OMH2BindObject : MonoBehaviour
    {
        OMH2Object m_object;
        public void BindObject( GameObject gameObject, OMH2Object obj )
        {
            m_object = obj;
        }
        public OMH2Object GetObject()
        {
            return m_object;
        }

        private void Update()
        {
            m_object.Update( Time.deltaTime );
        }
    }
}
