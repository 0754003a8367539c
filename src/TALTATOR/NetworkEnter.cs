/*
 * Shows the connected network clients in a UI text. The text is rebuilt only when the number of
 * connections changes. It lists each client's IP address under a colored heading and ends with the
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR {
public class NetworkEnter : MonoBehaviour {

    public Text textConnectList;
    /// <summary>
    /// Starting at -1 forces a rebuild on the first frame, even when there are no connections.
    /// </summary>
    int connCount = -1;


	// Update is called once per frame
	void Update () {
        if (connCount != Network.connections.Length) {
            // The string uses Unity rich text color tags, so the Text component must allow rich
            // text for the colors to show.
            textConnectList.text = "<color=#FFE200FF>Client List:</color>\n";
            textConnectList.text += "<color=#08FF00FF>";
            for (int i = 0;i<Network.connections.Length;i++) {
                textConnectList.text += Network.connections[i].ipAddress + "\n";
            }
            textConnectList.text += Network.connections.Length.ToString() ;
            textConnectList.text += "</color>";
            connCount = Network.connections.Length;
        }
	}
}

}
