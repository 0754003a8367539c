/*
 * Handles a press on one of the three flag-mode buttons, and each instance acts on the type set in
 * the inspector. Presses only act in offline mode. Pickup and Putback put the local player into
 * its Casting state, using the configured pick-up or flag-back time. Putdown calls GameLogic
 * directly with the player's uid. Release and drag are received and ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TALTATOR
{
    public class UIFlagModeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum ButtonType
        {
            Pickup,
            Putdown,
            Putback
        }

        public ButtonType type = ButtonType.Pickup;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (type == ButtonType.Pickup)
            {
                if (Util.s_offlineMode)
                {
                    Player player = GameLogic.Instance.player;
                    // Precondition: the player must hold a state named Casting whose type is
                    // AIStateCasting, or state is null here.
                    AIStateCasting state = player.GetAIState("Casting") as AIStateCasting;
                    state.SetCasting(AIStateCasting.CastingType.PickupFlag, DataCenter.State().customConfig.pickUpTime);
                    player.SwitchFSM(state);
                }
            }
            else if (type == ButtonType.Putdown)
            {
                Player player = GameLogic.Instance.player;
                if (Util.s_offlineMode)
                {
                    GameLogic.Instance.PutdownFlag(player.uid);
                }
            }
            else if (type == ButtonType.Putback)
            {
                if (Util.s_offlineMode)
                {
                    Player player = GameLogic.Instance.player;
                    AIStateCasting state = player.GetAIState("Casting") as AIStateCasting;
                    state.SetCasting(AIStateCasting.CastingType.PutbackFlag, DataCenter.State().customConfig.flagBackTime);
                    player.SwitchFSM(state);
                }
            }

        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {

        }
    }
}
