// Stand-in for EasyTouch Controls' ETCJoystick (global namespace) and its ETCAxis: the stick's axis
// values and its move and touch events, as the game uses them. Nothing is drawn or touched: the host
// moves the stick through Move(x, y).
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>One axis of a control: its value in -1..1.</summary>
[Serializable]
public class ETCAxis
{
	public string name;
	public float axisValue;

	public ETCAxis(string axisName) { name = axisName; }
}

public class ETCJoystick : MonoBehaviour
{
	[Serializable] public class OnMoveStartHandler : UnityEvent { }
	[Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
	[Serializable] public class OnMoveSpeedHandler : UnityEvent<Vector2> { }
	[Serializable] public class OnMoveEndHandler : UnityEvent { }
	[Serializable] public class OnTouchStartHandler : UnityEvent { }
	[Serializable] public class OnTouchUpHandler : UnityEvent { }

	public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
	public OnMoveHandler onMove = new OnMoveHandler();
	public OnMoveSpeedHandler onMoveSpeed = new OnMoveSpeedHandler();
	public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
	public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
	public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();

	public ETCAxis axisX = new ETCAxis("Horizontal");
	public ETCAxis axisY = new ETCAxis("Vertical");

	bool m_touched;
	bool m_moving;
	bool m_firedThisFrame;

	public bool isOnTouch { get { return m_touched; } }

	/// <summary>
	/// Moves the stick to (x, y), each clamped to -1..1: a first touch fires onTouchStart, the first
	/// deflection onMoveStart, then onMove and onMoveSpeed with the axes (and again every frame while
	/// it is held, as the stick does). (0, 0) releases it: onMoveEnd if it moved, then onTouchUp.
	/// </summary>
	public void Move(float x, float y)
	{
		if (x == 0 && y == 0) {
			if (!m_touched) return;
			axisX.axisValue = 0;
			axisY.axisValue = 0;
			m_touched = false;
			if (m_moving) {
				m_moving = false;
				onMoveEnd.Invoke();
			}
			onTouchUp.Invoke();
			return;
		}
		axisX.axisValue = Mathf.Clamp(x, -1f, 1f);
		axisY.axisValue = Mathf.Clamp(y, -1f, 1f);
		if (!m_touched) {
			m_touched = true;
			onTouchStart.Invoke();
		}
		if (!m_moving) {
			m_moving = true;
			onMoveStart.Invoke();
		}
		FireMove();
		m_firedThisFrame = true;
	}

	void Update()
	{
		if (m_moving && !m_firedThisFrame) FireMove();
		m_firedThisFrame = false;
	}

	void FireMove()
	{
		Vector2 value = new Vector2(axisX.axisValue, axisY.axisValue);
		onMove.Invoke(value);
		onMoveSpeed.Invoke(value);
	}
}
