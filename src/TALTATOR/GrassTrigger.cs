/*
 * Tracks which players stand in grass. When a player's collider enters this trigger it is
 * registered with GrassTriggerManager under this trigger's id and marked as in grass; on exit it
 * is unregistered. Objects whose bound object is not a player are ignored.
 */
namespace TALTATOR
{
    using UnityEngine;

    public class GrassTrigger : MonoBehaviour
    {
        public string id;

        private void OnTriggerEnter(Collider other)
        {
            OMH2BindObject oMH2BindObject = other.gameObject.GetComponent<OMH2BindObject>();
            if(oMH2BindObject != null)
            {
                OMH2Object oMH2Object = oMH2BindObject.GetObject();
                if(oMH2Object.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
                {
                    Player player = (Player)oMH2Object;
                    GrassTriggerManager.Instance.AddPlayer(id,player);
                    player.isInGrass = true;
                    player.grassID = id;
                    // The counter handles overlapping grass triggers: entering A and then B gives
                    // 2 with grassID B, and leaving A leaves 1, so the player stays in grass.
                    player.triggerGrassCount += 1;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            OMH2BindObject oMH2BindObject = other.gameObject.GetComponent<OMH2BindObject>();
            if (oMH2BindObject != null)
            {
                OMH2Object oMH2Object = oMH2BindObject.GetObject();
                if (oMH2Object.objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_PLAYER)
                {
                    Player player = oMH2BindObject.GetObject() as Player;
                    GrassTriggerManager.Instance.RemovePlayer(id,player);
                    player.triggerGrassCount -= 1;
                    // Clamped at zero so that an exit without a matching enter cannot push the
                    // count negative.
                    player.triggerGrassCount = Mathf.Max(player.triggerGrassCount, 0);
                    // The in-grass flag and grassID are reset only after the player has left the
                    // last overlapping trigger.
                    if (player.triggerGrassCount == 0)
                    {
                        player.isInGrass = false;
                        player.grassID = "none";
                    }
                }
            }
        }
    }
}
