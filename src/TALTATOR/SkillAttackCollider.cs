/*
 * Applies the skill hit stored in SkillManager.curHitInfo to each active object that enters this
 * 2D trigger, and logs when the hit lands.
 */
using UnityEngine;

namespace TALTATOR
{
    public class SkillAttackCollider : MonoBehaviour
    {        
        public OMH2ActiveObject.Clique clique;

        public void Start()
        {
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            OMH2ActiveObject omh2BindObject = OMH2ObjectStub.GetObject<OMH2ActiveObject>(other.gameObject);
            // The shared hit info's repel direction is overwritten on every entry: right for the
            // player clique, left for any other clique.
            SkillManager.Instance.curHitInfo.repelDirection = clique == OMH2ActiveObject.Clique.Player ? Vector3.right : Vector3.left;
            // Every entering collider is expected to resolve to an OMH2ActiveObject.
            HitResultInfo hr = omh2BindObject.OnHit(SkillManager.Instance.curHitInfo);

            if (hr.isHit)
            {
                Debug.Log("--- " + omh2BindObject.name + "skill attacked");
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
