/*
 * Logs the name of every 2D collider that enters this object's trigger.
 */
using UnityEngine;

namespace TALTATOR
{
    // 测试Collider2D 触发器
    class TestCollider2D : MonoBehaviour
    {

        void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log("-------go name : " + other.name);
        }

    }
}
