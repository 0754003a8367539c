/*
 * Each time the object is enabled, restarts a countdown of time seconds, after which it either
 * destroys the GameObject or only deactivates it, depending on destroy.
 */
using UnityEngine;

namespace TALTATOR
{
    public class TimeToDestroyOnEnable : MonoBehaviour
    {
        public float time;
        public bool destroy;

        private void OnEnable()
        {
            // Cancelling first keeps a re-enable from leaving two pending calls.
            CancelInvoke("Destroy");
            Invoke("Destroy", time);
        }

        private void Destroy()
        {
            if(destroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
