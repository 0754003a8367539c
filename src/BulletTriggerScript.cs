/*
 * Handles trigger contacts for a bullet's collider. It finds the Bullet bound to its own
 * GameObject. On a Ground-layer contact it ends that bullet, and on any other bound object it
 * forwards the hit to Bullet.TriggerEnter and to an optional delegate.
 */
using UnityEngine;

class BulletTriggerScript : MonoBehaviour
{
    public delegate void TriggerEnter(TALTATOR.OMH2ActiveObject target, TALTATOR.Bullet bullet);

    private float m_lastTriggerTime = 0.0f;


    public TriggerEnter OnTriggerEnterDelegate;

    public void OnTriggerEnter(Collider other)
    {
        TALTATOR.Bullet bullet = null;

        {
            TALTATOR.OMH2BindObject co = gameObject.GetComponent<TALTATOR.OMH2BindObject>();

            if (co != null)
            {
                bullet = co.GetObject() as TALTATOR.Bullet;
            }
        }

        // A Ground contact invokes the LinearMove onTerminal callback before HitEffect and
        // Destroy, so move-end handling runs while the bullet is still active.
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            TALTATOR.LinearMove linearMove = bullet.GetGameObject().GetComponent<TALTATOR.LinearMove>();
            if (linearMove != null && linearMove.onTerminal != null)
            {
                linearMove.onTerminal();
            }
            bullet.HitEffect();
            bullet.Destroy();
        }
        else
        {
            TALTATOR.OMH2BindObject bo = other.gameObject.GetComponent<TALTATOR.OMH2BindObject>();

            if (bo != null)
            {
                TALTATOR.OMH2ActiveObject target = bo.GetObject() as TALTATOR.OMH2ActiveObject;
                // Contacts with the bullet's own creator are ignored completely, and the delegate
                // is not called either.
                if (bullet.GetCreator() == target)
                {
                    return;
                }
                
                if (target.Alive())
                {
                    bullet.TriggerEnter(target);
                }
                // The delegate fires even when the target is dead, unlike bullet.TriggerEnter
                // above.
                if (OnTriggerEnterDelegate != null)
                {
                    OnTriggerEnterDelegate(target, bullet);
                }
            }
        }
    }
}
