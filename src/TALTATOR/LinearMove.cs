/*
 * Moves the object at a constant speed along a fixed direction. With lifeDistance above 0 it stops
 * exactly at that distance, calls onTerminal and destroys its bound object. With a lifeDistance of
 * 0 it keeps moving until disabled.
 */
using UnityEngine;

namespace TALTATOR {
public partial class LinearMove : Mover
{
    private float m_distance;
    private float m_value;
    private bool m_destroy;
    private float m_speed;
    private bool m_bMove = false;

    public void Move(float speed, Vector3 direction, float lifeDistance = 0, bool destroy = false)
    {
        m_speed = speed;
        m_direction = direction;
        m_distance = lifeDistance;
        m_destroy = destroy;
        m_value = 0;

        m_bMove = true;
    }

    protected void Destroy()
    {
        var bindObject = this.gameObject.GetComponent<OMH2BindObject>();
        // Without an OMH2BindObject nothing is destroyed, and the object simply stops.
        if (bindObject != null)
        {
            var obj = bindObject.GetObject();
            obj.Destroy(m_destroy);
        }
    }

    protected void Update()
    {
        if (!m_bMove)
        {
            return;
        }

        float distance = m_speed * Time.deltaTime;
        transform.forward = m_direction;

        // The last step is cut short so the object ends exactly on the limit. With lifeDistance
        // 10, m_value 9.7 and a step of 0.5, the step becomes 0.3 and m_value reaches 10.
        if (m_distance > 0 && distance > m_distance - m_value)
        {
            distance = m_distance - m_value;
        }

        this.transform.Translate(m_direction.normalized * distance, Space.World);

        m_value += distance;
        if (m_distance > 0 && m_value >= m_distance)
        {
            // Movement stops before the callback runs, so a callback that calls Move again
            // restarts a fresh run.
            m_bMove = false;
            if (onTerminal != null)
            {
                onTerminal();
            }

            m_value = 0;
            this.Destroy();
        }
    }
}
}
