/*
 * Slows non-boss enemies that enter this 2D trigger to half their original move speed. Other
 * object types and bosses are left unchanged.
 */
using UnityEngine;

namespace TALTATOR
{
    public class SkillIcebergAttackCollider : MonoBehaviour
    {
        public OMH2ActiveObject.Clique clique;

        public void Start()
        {
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            OMH2ActiveObject oMH2ActiveObject = OMH2ObjectStub.GetObject<OMH2ActiveObject>(other.gameObject);

            if (oMH2ActiveObject.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
            {
                Enemy oMH2Enemy = (Enemy)oMH2ActiveObject;
                if (!oMH2Enemy.isBoss)
                {
                    // Halving OriginalMoveSpeed rather than MoveSpeed keeps repeated entries from
                    // compounding: a speed of 4 becomes 2 every time. Nothing in this class
                    // restores it.
                    oMH2ActiveObject.MoveSpeed = oMH2ActiveObject.OriginalMoveSpeed / 2f;
                }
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
