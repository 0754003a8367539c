/*
 * On a 2D trigger contact, builds a hit from the owner's hit info and passes it to the touched
 * object's OnHit, logging when the hit lands. With no GameBattle instance, Start disables the
 * collider.
 */
using UnityEngine;

namespace TALTATOR
{
    public class AttackCollider : MonoBehaviour
    {
        public OMH2ActiveObject.Clique clique;

        public GameObject belong;

        public HitInfo hitInfo;


        public void Start()
        {
            if (GameBattle.Instance == null)
            {
                gameObject.SetActive(false);
            }
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            OMH2ActiveObject rhs = OMH2ObjectStub.GetObject<OMH2ActiveObject>(other.gameObject);
            OMH2ActiveObject lhs = OMH2ObjectStub.GetObject<OMH2ActiveObject>(belong);
            // Overwritten on every contact, so the field keeps the last hit sent.
            hitInfo = lhs.GetHitInfo();
            hitInfo.hitPoint = belong.transform.position;
            // Points from the owner toward the target and is not normalized.
            hitInfo.repelDirection = rhs.GetTransform().position - belong.transform.position;
            hitInfo.source = lhs;
            HitResultInfo checkHit = rhs.OnHit(hitInfo);
            if (checkHit.isHit)
            {
                Debug.Log("--- " + rhs.name + " is attacked by " + hitInfo.source.name);
            }
        }

        public void OnTriggerExit2D(Collider2D other)
        {
        }

        public void OnTriggerStay2D(Collider2D other)
        {
        }
    }
}
