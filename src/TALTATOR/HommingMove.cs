/*
 * Chases a moving target once Move is called. Each frame it turns the object toward the target's
 * effectPoint and moves it speed × deltaTime along that direction, adding the step to m_value. If
 * the target reference becomes null, the object is handed back for destruction through its
 * OMH2BindObject. If the target dies or stops being visible, the object flies on and is destroyed
 * only once it is within 0.2 units. Disabling the component clears the target and halts movement.
 */
using UnityEngine;

namespace TALTATOR {
public class HommingMove : Mover
{
    private OMH2ActiveObject m_target;

    private float m_value;
    private bool m_destroy;
    private float m_speed;
    private bool m_bMove = false;
    private Transform m_transform;

    void Awake()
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
        Debug.Log("------- name = " + this.gameObject.name);
        var bindObject = this.gameObject.GetComponent<OMH2BindObject>();
        var obj = bindObject.GetObject();
        m_target = null;
        m_bMove = false;
        // m_destroy is the flag passed to Move, handed on to the bound object's Destroy.
        obj.Destroy(m_destroy);
    }

    private void OnDisable()
    {
        m_target = null;
        m_bMove = false;
    }

    // Update is called once per frame
    protected void Update ()
    {
        if (!m_bMove) return;
        if (m_target == null)
        {
            this.Destroy();
            return;
        }

        float distance = m_speed * Time.deltaTime;

        var dir = (m_target.effectPoint.position - m_transform.position);
        // Facing is set from the raw offset to the target, so the object always points straight at
        // the target.
        m_transform.forward = dir;
        m_transform.Translate(dir.normalized * distance, Space .World );
        
        m_value += distance;
        if ( m_target == null || !m_target.Alive() || !m_target.isVisible )
        {   
            // Squared lengths are compared, so 0.2 × 0.2 = 0.04 means within 0.2 units.
            if( dir.sqrMagnitude < 0.2f * 0.2f ) 
            {
                this.Destroy();
                
            }
        }
    }
}
}
