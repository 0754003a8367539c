/*
 * Writes the current game mode from DataCenter state into the attached Text once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    class ShowGameMode : MonoBehaviour
    {
        private void Awake()
        {
            Text text = gameObject.GetComponent<Text>();
            text.text = "mode: " + DataCenter.State().gameMode;
        }
    }
}
