using UnityEngine;

namespace TALTATOR {
/// <summary>
/// The 2D arrow flight: an arch in the x-y plane from here to a point, taking a set time. At the
/// end the object is hidden (autoDestroy) or onTerminal fires.
/// </summary>
public class ArrowPathBezier : Mover
{
    public float archHeight = 2f;

    private Vector2 m_start;
    private Vector2 m_control;
    private Vector2 m_end;
    private float m_time;
    private float m_t;
    private bool m_move;

    public void Move(Vector2 position, float time)
    {
        m_start = transform.position;
        m_end = position;
        m_control = (m_start + m_end) / 2 + Vector2.up * archHeight;
        m_time = Mathf.Max(time, 0.0001f);
        m_t = 0f;
        m_move = true;
        preTerminalTriggered = false;
        terminalTriggered = false;
    }

    void Update()
    {
        if (!m_move)
        {
            return;
        }
        m_t = Mathf.Min(1f, m_t + Time.deltaTime / m_time);
        float u = 1 - m_t;
        Vector2 p = u * u * m_start + 2 * u * m_t * m_control + m_t * m_t * m_end;
        transform.position = new Vector3(p.x, p.y, transform.position.z);
        if (m_t >= 0.9f && !preTerminalTriggered)
        {
            preTerminalTriggered = true;
            if (onPreTerminal != null)
            {
                onPreTerminal();
            }
        }
        if (m_t >= 1f)
        {
            m_move = false;
            terminalTriggered = true;
            if (autoDestroy)
            {
                gameObject.SetActive(false);
            }
            else if (onTerminal != null)
            {
                onTerminal();
            }
        }
    }
}
}
