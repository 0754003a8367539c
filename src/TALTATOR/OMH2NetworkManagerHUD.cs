/*
 * Subclasses the UNET NetworkManagerHUD and declares Unity's Start and OnGUI messages with empty
 * bodies.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace TALTATOR
{
	public class OMH2NetworkManagerHUD : NetworkManagerHUD 
	{
		NetworkClient m_netWorkClient;
		bool m_isHost;

        private string m_serverIP = "192.168.2.44";

		// Use this for initialization
		void Start () 
		{
		}
	
		void OnGUI () 
		{
		}
	}
}
