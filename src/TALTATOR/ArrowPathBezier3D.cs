using UnityEngine;

namespace TALTATOR {
/// <summary>
/// Flies the object along a cubic Bezier curve: given points (SetBezierPoints), an arch to a place
/// over a time, an arch to a unit at a speed, or a fall onto a unit from above (MoveVertical).
/// Near the end onPreTerminal fires; at the end the object is hidden (autoDestroy) or onTerminal
/// fires.
/// </summary>
public class ArrowPathBezier3D : Mover
{
    public float archHeight = 3f;
    public float dropHeight = 10f;

    private Vector3[] m_points = new Vector3[4];
    private bool m_pointsSet;
    private OMH2ActiveObject m_target;
    private float m_duration;
    private float m_t;
    private bool m_move;

    public void SetBezierPoints(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
    {
        m_points[0] = start;
        m_points[1] = control1;
        m_points[2] = control2;
        m_points[3] = end;
        m_pointsSet = true;
    }

    private void SetArch(Vector3 start, Vector3 end, float height)
    {
        SetBezierPoints(start, start * 3 / 4 + end / 4 + Vector3.up * height, start / 4 + end * 3 / 4 + Vector3.up * height, end);
    }

    private float Length()
    {
        return Vector3.Distance(m_points[0], m_points[1]) + Vector3.Distance(m_points[1], m_points[2]) + Vector3.Distance(m_points[2], m_points[3]);
    }

    private void Begin(float duration)
    {
        m_duration = Mathf.Max(duration, 0.0001f);
        m_t = 0f;
        m_move = true;
        m_pointsSet = false;
        preTerminalTriggered = false;
        terminalTriggered = false;
        transform.position = m_points[0];
    }

    /// <summary>An arch from here to position, taking time seconds.</summary>
    public void Move(Vector3 position, float time)
    {
        m_target = null;
        SetArch(transform.position, position, archHeight);
        Begin(time);
    }

    /// <summary>To the unit (or along the points set before, when target is null) at speed.</summary>
    public void Move(OMH2ActiveObject target, float speed)
    {
        m_target = target;
        if (!m_pointsSet || target != null)
        {
            Vector3 end = target != null ? target.GetTransform().position : transform.position;
            SetArch(transform.position, end, archHeight);
        }
        Begin(speed > 0f ? Length() / speed : 0f);
    }

    /// <summary>Falls straight onto the unit from dropHeight above it.</summary>
    public void MoveVertical(OMH2ActiveObject target)
    {
        m_target = target;
        Vector3 end = target.GetTransform().position;
        Vector3 start = end + Vector3.up * dropHeight;
        SetBezierPoints(start, start + (end - start) / 3, start + (end - start) * 2 / 3, end);
        Begin(0.5f);
    }

    private Vector3 Point(float t)
    {
        float u = 1 - t;
        return u * u * u * m_points[0] + 3 * u * u * t * m_points[1] + 3 * u * t * t * m_points[2] + t * t * t * m_points[3];
    }

    void Update()
    {
        if (!m_move)
        {
            return;
        }
        if (m_target != null)
        {
            // A unit that moves drags the end of the curve along.
            m_points[3] = m_target.GetTransform().position;
        }
        m_t = Mathf.Min(1f, m_t + Time.deltaTime / m_duration);
        Vector3 position = Point(m_t);
        Vector3 step = position - transform.position;
        if (step.sqrMagnitude > 0f)
        {
            transform.forward = step;
        }
        transform.position = position;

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
