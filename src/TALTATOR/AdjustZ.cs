/*
 * Each frame sets z to y times 0.01, e.g. y = 5 gives z = 0.05.
 */
using UnityEngine;

namespace TALTATOR
{
    public class AdjustZ : MonoBehaviour
    {
        void Update()
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y * 0.01f);
        }
    }
}
