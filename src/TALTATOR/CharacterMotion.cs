using System;
using UnityEngine;
using TALTATOR;

namespace TALTATOR
{
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CharacterMotion : MonoBehaviour
{
    [SerializeField]
    [Range(1f, 4f)]
    private float m_GravityMultiplier = 2f; // character's gravity multiplier.

    Rigidbody m_Rigidbody;
    bool m_IsGrounded;
    float m_OrigGroundCheckDistance;  // The original distance for the ground raycast to reach.
    const float k_Half = 0.5f;
    float m_GroundCheckDistance = 0.7f; // distance for checking if the controller is grounded


    [NonSerialized]
    private Character m_character;
    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Rotation is frozen on all axes so collisions cannot tip the character over; it moves by
        // translating the transform.
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
                                   RigidbodyConstraints.FreezeRotationZ;
        m_OrigGroundCheckDistance = m_GroundCheckDistance;

        OMH2BindObject bindObj = gameObject.GetComponent<OMH2BindObject>();
        if (bindObj != null)
        {
            // Move uses m_character without a check, so this object needs an OMH2BindObject that
            // wraps a Character.
            m_character = bindObj.GetObject() as Character;
        }
    }
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="move"></param>
    public void Move(Vector3 move, float deltaTime)
    {
        // Ground state is refreshed on every Move call, so isGrounded reflects the latest call.
        CheckGroundStatus();   
        if (m_IsGrounded) //如果碰到地面
        {
            m_character.GetTransform().Translate(move.normalized*m_character.MoveSpeed*deltaTime, Space.World);
        }
        else
        {
            // In the air, each edge flag pushes the character away from that side: a left edge
            // moves it right, an up edge moves it back. The flags are independent, so opposite
            // flags cancel out.
            if (m_character.isLeftPointOnGround)
            {
                m_character.GetTransform().Translate(Vector3.right*m_character.MoveSpeed*deltaTime, Space.World);
            }
            if (m_character.isRightPointOnGround)
            {
                m_character.GetTransform().Translate(Vector3.left*m_character.MoveSpeed*deltaTime, Space.World);
            }
            if (m_character.isUpPointOnGround)
            {
                m_character.GetTransform().Translate(Vector3.back*m_character.MoveSpeed*deltaTime, Space.World);
            }
            if (m_character.isDownPointOnGround)
            {
                m_character.GetTransform().Translate(Vector3.forward*m_character.MoveSpeed*deltaTime, Space.World);
            }

            HandleAirborneMovement();
        }
    }
    void HandleAirborneMovement()
    {
        // apply extra gravity from multiplier:
        Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
        // The body already gets normal gravity, so only the surplus is added. With gravity
        // (0,-9.81,0) and a multiplier of 2, this adds (0,-9.81,0). It is applied as a force, so
        // the resulting acceleration is divided by the body's mass.
        m_Rigidbody.AddForce(extraGravityForce);
    }
    public void CheckGroundStatus()
    {


        // The ray starts 0.2 above the base and reaches 0.7, so ground up to 0.5 below the pivot
        // counts as grounded.
        RaycastHit hitInfo;

        // 0.2f is a small offset to start the ray from inside the character
        // it is also good to note that the transform position in the sample assets is at the base of the character

        if (Physics.Raycast(transform.position + (Vector3.up * 0.2f), Vector3.down, out hitInfo, m_GroundCheckDistance))
         {
            m_IsGrounded = true;
        }
        else
        {
            m_IsGrounded = false;
        }
        
    }

   
     
    public bool isGrounded
    {
        get
        {
            return m_IsGrounded;
        }
    }


    

}
}
