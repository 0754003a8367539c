/*
 * Homes the object toward a target's effect point at a set speed, turning to face it each frame.
 * Move starts the pursuit, and Update steps along the direction to the target. Once the target is
 * dead or not visible, Update destroys the bound object when it is within 0.2 units of the point.
 * A missing target destroys it at once, and disabling the component stops the pursuit.
 */
using UnityEngine;

namespace TALTATOR
{
    public class TrackingMove : Mover
    {
        OMH2ActiveObject m_target;
        float m_value;
        bool m_destroy;
        float m_speed;

        bool m_bMove = false;

        Transform m_transform;

        private void Awake()
        {
            m_transform = this.transform;
        }

        public void Move(OMH2ActiveObject target, float speed, bool destroy = false)
        {
            m_speed = speed;
            m_target = target;
            m_destroy = destroy;
            m_value = 0;

            m_bMove = true;
        }

        protected void Destroy()
        {
            Debug.Log("------- name = " + gameObject.name);
            OMH2BindObject bindObject = gameObject.GetComponent<OMH2BindObject>();
            OMH2Object obj = bindObject.GetObject();
            m_target = null;
            m_bMove = false;
            obj.Destroy(m_destroy);

        }

        private void OnDisable()
        {
            this.m_target = null;
            this.m_bMove = false;
        }

        protected void Update()
        {
            if (!m_bMove) return;

            if (m_target == null)
            {
                this.Destroy();
                return;
            }

            // E.g. speed 10 and a 0.02-second frame move 0.2 units; m_value accumulates this
            // travelled distance.
            float delta = m_speed * Time.deltaTime;              
            Vector3 face = m_target.effectPoint.position - m_transform.position;
            m_transform.forward = face;
            m_transform.Translate(face.normalized * delta, Space.World);
            m_value += delta;

            if (m_target == null || !m_target.Alive() || !m_target.isVisible)
            {
                // 0.04 is the square of 0.2, which avoids a square root.
                if (face.sqrMagnitude < 0.04f)
                {
                    Destroy();
                }
            }
        }
    }
}
