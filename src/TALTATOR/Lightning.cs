/*
 * A reusable effect object that shows itself on Emit and hides again life seconds later. Awake
 * caches the Transform that GetTransform returns.
 */
using UnityEngine;

namespace TALTATOR
{
    public class Lightning : MonoBehaviour
    {
        //自身的Transform
        private Transform m_transform;

        public float life
        {
            get; set;
        }
        //获取自身组件
        private void Awake()
        {
            m_transform = transform;
        }
        //发射,让其自己消亡
        public void Emit()
        {
            gameObject.SetActive(true);
            // Invoke looks up DisAble by name and reads life at this moment, so life must be set
            // before Emit.
            Invoke("DisAble", life);

        }
        //隐藏
        public void DisAble()
        {
            gameObject.SetActive(false);
        }
        //返回Transform
        public Transform GetTransform()
        {
            return m_transform;
        }
    }
}
