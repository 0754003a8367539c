/*
 * Draws a range outline with a LineRenderer: a full circle, or a fan-shaped arc of radius m_radius
 * around the object, optionally with a line toward the arc's centre direction. DrawRange sets the
 * angle, point count and spacing, and switches rendering on. While rendering, each Update sizes
 * the LineRenderer, rebuilds the points in CalculationPoints, writes them out in DrowPoints, then
 * clears the list, so no point outlives its frame. Arcs are aimed by the bound Player's
 * skillDirection. With terrain on, each point is moved to where a camera ray through it hits the
 * scene layer.
 */
using UnityEngine;

namespace TALTATOR {
public partial class RendererRange : MonoBehaviour {
    public int pointCount = 10;
    public float radius = 10f;
    private float angle;

    private LineRenderer renderer;
    public bool rendering = false;

    private bool m_showCenterLine = false;

    private float m_radius = 5f;
    private const float DefaultAnglePerSection = 1f;
    private float m_anglePerSection = DefaultAnglePerSection;
    private int m_pointCount = 10;
    private float m_angle = 360;

    private bool m_bTerrainOn = false;

    void Awake()
    {
        m_transform = this.transform;
    }

    // Use this for initialization
    void Start () {
        angle = 360 / pointCount;
        renderer = GetComponent<LineRenderer>();

        if (!renderer)
        {
            Debug.LogError("LineRender is NULL!");
        }

        var bindObject = this.gameObject.GetComponent<OMH2BindObject>();
        if (bindObject != null)
        {
            // m_player stays null without a bind object or when the bound object is not a Player,
            // and the arc and centre-line paths read it.
            m_player = bindObject.GetObject() as Player;
        }
    }

    private UnityEngine.Transform m_transform;
    private Player m_player;
    public UnityEngine.Transform Transform 
    {
        get
        {
            return m_transform;
        }
    }

    //发射计算点
    private void CalculationPoints()
    {
        Vector3 point = Transform.position;
        Vector3 pointCenter = Vector3.zero;

        var camera = GameLogic.Instance.GetCamera();
        if (m_angle == 360)
        {
            // A full circle begins on the rim in the +x direction from the centre.
            point = point + Vector3.right * m_radius;
            if (this.m_bTerrainOn)
            {
                RaycastHit hit;
                // With terrain on, each point is recast from the camera onto the scene layer so
                // the outline sits on the ground as seen.
                Physics.Raycast(new Ray(camera.transform.position, point - camera.transform.position), out hit, 1000, GameLayer.BitScene);
                if (null != hit.collider)
                {
                    point = hit.point;
                }
            }
        }

        // For an arc, this first entry is the centre itself, because point was not moved off
        // transform.position; the rim points follow it.
        points.Add(point);
        Quaternion userRotation = this.transform.rotation;

        if (m_angle == 360)
        {
            // This is a 1-degree rotation about x. It leaves Vector3.right unchanged, so the
            // circle's points depend only on the stepped y angle.
            userRotation = Quaternion.Euler(Vector3.right);
        }
        else
        {
            Debug.Log("------dir : " + m_player.skillDirection);
            int direction = m_player.skillDirection.z > 0 ? -1 : 1;

            // Vector3.Angle is unsigned, so the sign of z picks the side, and a positive yaw turns
            // +x toward -z. The arc starts half its angle from skillDirection. Example: direction
            // (0,0,1) with a 90-degree angle starts at yaw -45 and steps down to about -134.
            userRotation = Quaternion.Euler(0, Vector3.Angle(m_player.skillDirection, Vector3.right) * direction + m_angle / 2, 0);
            point = this.transform.position + userRotation * Vector3.right * m_radius;
          
            if (this.m_bTerrainOn)
            {
                RaycastHit hit;
                Physics.Raycast(new Ray(camera.transform.position, point - camera.transform.position), out hit, 1000, GameLayer.BitScene);
                if (null != hit.collider)
                {
                    point = hit.point;
                }
            }

            points.Add(point);
        }

        for (int i = 1; i < m_pointCount; i++)
        {
            // Each step subtracts the spacing from the yaw, adding m_pointCount - 1 rim points
            // after the first one.
            Quaternion rotation = Quaternion.Euler(userRotation.eulerAngles.x, userRotation.eulerAngles.y - m_anglePerSection * i, userRotation.eulerAngles.z);
            point = this.transform.position + rotation * Vector3.right * m_radius;
            
            if (this.m_bTerrainOn)
            {
                RaycastHit hit;
                Physics.Raycast(new Ray(camera.transform.position, point - camera.transform.position), out hit, 1000, GameLayer.BitScene);
                if (null != hit.collider)
                {
                    point = hit.point;
                }
            }
            points.Add(point);
        }

        if(m_showCenterLine)
        {
            // The centre line points along skillDirection itself, with no half-angle offset, and
            // ends on the rim.
            int direction = m_player.skillDirection.z > 0 ? -1 : 1;

            userRotation = Quaternion.Euler(0, Vector3.Angle(m_player.skillDirection, Vector3.right) * direction, 0);
             
            pointCenter = this.transform.position + userRotation * Vector3.right * m_radius;

            if (this.m_bTerrainOn)
            {
                RaycastHit hit;
                Physics.Raycast(new Ray(camera.transform.position, pointCenter - camera.transform.position), out hit, 1000, GameLayer.BitScene);
                if (null != hit.collider)
                {
                    pointCenter = hit.point;
                }
            }

            points.Add(pointCenter);
        }
    }

    //绘制线条
    private void DrowPoints()
    {
        if(m_showCenterLine)
        {
            for(int i = 0; i < points.Count - 1; ++i)
            {
                renderer.SetPosition(i, points[i]);
            }

            if(points.Count > 0)
            {
                // Position m_pointCount is overwritten with points[0], and the centre point goes
                // last. For an arc with a centre line, the path runs centre → rim → centre → the
                // point along the aim direction.
                renderer.SetPosition(m_pointCount, (points[0]));
                renderer.SetPosition(m_pointCount + 1, (points[points.Count -1]));
            }
        }
        else
        {
            for (int i = 0; i < points.Count; i++)
            {
                renderer.SetPosition(i, points[i]);
            }

            if (points.Count > 0)
            {
                // Writing points[0] at position m_pointCount closes the outline. For a circle this
                // returns to the first rim point; for an arc it replaces the last rim point with
                // the centre, so the fan closes at its origin.
                renderer.SetPosition(m_pointCount, (points[0]));
            }
        }
    }

    //回收
    private void ClearPoints()
    {
        points.Clear();
    }

    // Update is called once per frame
    void Update () {

        if (Input.GetKeyDown(KeyCode.F))
        {
            // Test hook: Random.Range with int arguments gives x and z from 0 to 9 and a radius
            // from 10 to 99, drawn as a full circle without terrain.
            Transform.position = new Vector3(UnityEngine.Random.Range(0, 10), 0, UnityEngine.Random.Range(0, 10));
            float angle = UnityEngine.Random.Range(10, 100);

            rendering = true;
            this.DrawRange(360, angle, false);
        }

        if (Input.GetKeyUp(KeyCode.F))
        {
            rendering = false;
            Disable();
        }

        if (rendering)
        {
            // The size is m_pointCount + 1 in both cases, and the centre line adds one more.
            var size = m_angle == 360 ? m_pointCount + 1 : m_pointCount + 1;
            if (m_showCenterLine)
            {
                size += 1;
            }

            renderer.positionCount = size;
            CalculationPoints();
            DrowPoints();
        }
        else
        {
            renderer.positionCount = 0;
        }
        // The list is cleared every frame, after drawing and even when not rendering.
        ClearPoints();
    }

    /// <summary>
    /// 剑型范围 永久 
    /// </summary>
    /// <param name="angle">范围点角度</param>
    /// <param name="showCneterLine">是否显示中心线</param>
    public void DrawRange(float angle, bool showCneterLine)
    {
        // This overload keeps the previous m_radius and terrain setting.
        m_angle = angle;
        // Spacing starts from the default each call: 360 at 1 degree gives 361 points of about
        // 0.997 degrees.
        m_pointCount = (int)(m_angle / DefaultAnglePerSection) + 1;
        m_anglePerSection = m_angle / m_pointCount; 
        m_showCenterLine = showCneterLine;
        this.rendering = true;
    }

    /// <summary>
    /// 显示瞄准范围
    /// </summary>
    public void DrawRange(float angle, float radius, bool terrainOn)
    {
        // This overload always turns the centre line off, and its radius and terrain setting also
        // carry over into later calls to the other overload.
        m_angle = angle;
        m_radius = radius;
        m_bTerrainOn = terrainOn;
        m_pointCount = (int)(m_angle / DefaultAnglePerSection) + 1;
        m_anglePerSection = m_angle / m_pointCount; 
        m_showCenterLine = false;
        this.rendering = true;
    }

    public void Disable()
    {
        ClearPoints();
        // The LineRenderer still holds its old positions until the next Update sets positionCount
        // to 0.
        rendering = false;
    }
 }
}
