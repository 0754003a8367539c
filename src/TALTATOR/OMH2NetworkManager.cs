/*
 * Extends the UNET NetworkManager so that each overridden client, server, host and scene callback
 * writes a dashed tag to the Unity log and then runs the base implementation unchanged. A static
 * reference to the first manager to run Awake is exposed through Instance. Only OnStopClient does
 * more: after the base stop it moves GameLogic to its GameOver state and clears GameLogic's
 * player, which SkillCDText checks before it reads any cooldowns.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace TALTATOR
{
    public class OMH2NetworkManager : NetworkManager
    {
        /// <summary>
        /// Shared by all callers of Instance; it stays null until some manager's Awake has run.
        /// </summary>
        private static OMH2NetworkManager m_instance = null;

        public OMH2NetworkManager()
            : base()
        {
        }

        private void Awake()
        {
            // Only the first manager to wake is stored; a later one leaves the existing reference
            // in place and is never returned by Instance.
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        public static OMH2NetworkManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Each override below logs first and then calls base, so the base behaviour stays
        /// unchanged and the log shows the order in which UNET raises these events.
        /// </summary>
        public override void OnClientConnect(NetworkConnection conn)
        {
            Debug.Log("----OnClientConnect---");
            base.OnClientConnect(conn);
        }

        public override void OnClientDisconnect(NetworkConnection conn)
        {
            Debug.Log("----OnClientDisconnect---");
            base.OnClientDisconnect(conn);
        }

        public override void OnClientError(NetworkConnection conn, int errorCode)
        {
            Debug.Log("----OnClientError---");
            base.OnClientError(conn, errorCode);
        }

        public override void OnClientNotReady(NetworkConnection conn)
        {
            Debug.Log("----OnClientNotReady---");
            base.OnClientNotReady(conn);
        }

        public override void OnClientSceneChanged(NetworkConnection conn)
        {
            Debug.Log("----OnClientSceneChanged---");
            base.OnClientSceneChanged(conn);
        }

        /// <summary>
        /// The log tags end in 2 and 3 to tell this two-argument overload apart from the one below,
        /// which also takes an extra message reader.
        /// </summary>
        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            Debug.Log("----OnServerAddPlayer 2---");
            base.OnServerAddPlayer(conn, playerControllerId);
        }

        public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
        {
            Debug.Log("----OnServerAddPlayer 3---");
            base.OnServerAddPlayer(conn, playerControllerId, extraMessageReader);
        }

        public override void OnServerConnect(NetworkConnection conn)
        {
            Debug.Log("----OnServerConnect---");
            base.OnServerConnect(conn);
        }

        public override void OnServerDisconnect(NetworkConnection conn)
        {
            Debug.Log("----OnServerDisconnect---");
            base.OnServerDisconnect(conn);
        }

        public override void OnServerError(NetworkConnection conn, int errorCode)
        {
            Debug.Log("----OnServerError---");
            base.OnServerError(conn, errorCode);
        }

        public override void OnServerReady(NetworkConnection conn)
        {
            Debug.Log("----OnServerReady---");
            base.OnServerReady(conn);
        }

        public override void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            Debug.Log("----OnServerRemovePlayer---");
            base.OnServerRemovePlayer(conn, player);
        }

        public override void OnServerSceneChanged(string sceneName)
        {
            Debug.Log("----OnServerSceneChanged---");
            base.OnServerSceneChanged(sceneName);
        }

        public override void OnStartClient(NetworkClient client)
        {
            Debug.Log("----OnStartClient---");
            base.OnStartClient(client);
        }

        public override void OnStartHost()
        {
            Debug.Log("----OnStartHost---");
            base.OnStartHost();
        }

        public override void OnStartServer()
        {
            Debug.Log("----OnStartServer---");
            base.OnStartServer();
        }

        public override void OnStopClient()
        {
            Debug.Log("----OnStopClient---");
            base.OnStopClient();

            // This runs after the base stop, so the client is already shut down. Setting NextState
            // asks GameLogic for GameOver, and nulling player makes SkillCDText stop updating the
            // cooldown text.
            GameLogic.Instance.NextState = GameLogic.State.GameOver;
            GameLogic.Instance.player = null;
        }

        public override void OnStopHost()
        {
            Debug.Log("----OnStopHost---");
            base.OnStopHost();
        }

        public override void OnStopServer()
        {
            Debug.Log("----OnStopServer---");
            base.OnStopServer();
        }

        public override void ServerChangeScene(string newSceneName)
        {
            Debug.Log("----ServerChangeScene---");
            base.ServerChangeScene(newSceneName);
        }
    }
}
