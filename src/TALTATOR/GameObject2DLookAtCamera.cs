using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// Keeps a flat (2D) picture turned to the battle camera, mirrored when isFlipX. With a
    /// depend object it is shown only while that unit is visible.
    /// </summary>
    public class GameObject2DLookAtCamera : MonoBehaviour
    {
        public bool isFlipX;
        public bool activeObj = true;
        private OMH2ActiveObject m_dependObject;

        public void SetDependObject(OMH2ActiveObject dependObject)
        {
            m_dependObject = dependObject;
        }

        void LateUpdate()
        {
            if (!activeObj)
            {
                return;
            }
            Camera camera = Camera.main;
            if (camera != null)
            {
                transform.rotation = camera.transform.rotation;
            }
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (isFlipX ? -1 : 1);
            transform.localScale = scale;
            if (m_dependObject != null)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(m_dependObject.isVisible);
                }
            }
        }
    }
}
