// Stand-in for Unity's UNet high-level API (UnityEngine.Networking) and the legacy UnityEngine.Network:
// a single-process stand-in where the host's server and its clients run in this process and share the
// same objects. StartHost runs the manager's callbacks in order, spawns the scene's NetworkIdentities and
// the player prefab; commands and RPCs go through the game's own NetworkWriter bytes and delegates; synced
// values are serialized and read back each frame; the HUD stops the host on UNet's X key. Only the members
// the game calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientCallbackAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        readonly uint m_Value;
        public NetworkInstanceId(uint value) { m_Value = value; }
        public uint Value { get { return m_Value; } }
        public bool IsEmpty() { return m_Value == 0; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.m_Value != b.m_Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId n && n.m_Value == m_Value; }
        public override int GetHashCode() { return (int)m_Value; }
        public override string ToString() { return m_Value.ToString(); }
        public static NetworkInstanceId Invalid = new NetworkInstanceId(uint.MaxValue);
    }

    public class NetworkWriter
    {
        readonly MemoryStream m_stream = new MemoryStream();
        readonly BinaryWriter m_writer;
        public NetworkWriter() { m_writer = new BinaryWriter(m_stream); }
        public short Position { get { return (short)m_stream.Position; } }
        public byte[] ToArray() { m_writer.Flush(); return m_stream.ToArray(); }
        public byte[] AsArray() { return ToArray(); }
        public void Write(byte value) { m_writer.Write(value); }
        public void Write(short value) { m_writer.Write(value); }
        public void Write(ushort value) { m_writer.Write(value); }
        /// <summary>
        /// In this stub Write(int) and Write(uint) use the packed 1-to-5-byte form, and ReadInt32
        /// and ReadUInt32 read it back. UNet writes and reads these as a fixed four bytes. So bytes
        /// from this writer match UNet's layout only while every int and uint fits the packed
        /// form's first byte. Example: 300 takes two bytes here and four in UNet.
        /// </summary>
        public void Write(int value) { WritePackedUInt32((uint)value); }
        public void Write(uint value) { WritePackedUInt32(value); }
        public void Write(float value) { m_writer.Write(value); }
        public void Write(bool value) { m_writer.Write(value); }
        public void Write(string value) { byte[] b = Encoding.UTF8.GetBytes(value ?? ""); m_writer.Write((ushort)b.Length); m_writer.Write(b); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        /// <summary>UNet's packed form: small values in one byte, larger in up to five.</summary>
        public void WritePackedUInt32(uint value)
        {
            if (value <= 240) { Write((byte)value); return; }
            if (value <= 2287) { Write((byte)((value - 240) / 256 + 241)); Write((byte)((value - 240) % 256)); return; }
            if (value <= 67823) { Write((byte)249); Write((byte)((value - 2288) / 256)); Write((byte)((value - 2288) % 256)); return; }
            if (value <= 16777215) { Write((byte)250); Write((byte)(value & 0xFF)); Write((byte)((value >> 8) & 0xFF)); Write((byte)((value >> 16) & 0xFF)); return; }
            Write((byte)251); Write((byte)(value & 0xFF)); Write((byte)((value >> 8) & 0xFF)); Write((byte)((value >> 16) & 0xFF)); Write((byte)((value >> 24) & 0xFF));
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader m_reader;
        public NetworkReader(byte[] buffer) { m_reader = new BinaryReader(new MemoryStream(buffer)); }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public uint Position { get { return (uint)m_reader.BaseStream.Position; } }
        public byte ReadByte() { return m_reader.ReadByte(); }
        public short ReadInt16() { return m_reader.ReadInt16(); }
        public ushort ReadUInt16() { return m_reader.ReadUInt16(); }
        public int ReadInt32() { return (int)ReadPackedUInt32(); }
        public uint ReadUInt32() { return ReadPackedUInt32(); }
        public float ReadSingle() { return m_reader.ReadSingle(); }
        public bool ReadBoolean() { return m_reader.ReadBoolean(); }
        public string ReadString() { int n = m_reader.ReadUInt16(); return Encoding.UTF8.GetString(m_reader.ReadBytes(n)); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 < 241) return a0;
            byte a1 = ReadByte();
            if (a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + a1);
            byte a2 = ReadByte();
            if (a0 == 249) return (uint)(2288 + 256 * a1 + a2);
            byte a3 = ReadByte();
            if (a0 == 250) return (uint)(a1 + (a2 << 8) + (a3 << 16));
            byte a4 = ReadByte();
            return (uint)(a1 + (a2 << 8) + (a3 << 16) + (a4 << 24));
        }
    }

    /// <summary>Keeps the script names and channel counts that the game's behaviours register.</summary>
    public static class NetworkCRC
    {
        public static bool scriptCRCCheck = true;
        public static readonly Dictionary<string, int> scripts = new Dictionary<string, int>();
        public static void RegisterBehaviour(string name, int channel) { scripts[name] = channel; }
    }

    public class PlayerController
    {
        public short playerControllerId = -1;
        public NetworkIdentity unetView;
        public GameObject gameObject;
        public PlayerController() { }
        public PlayerController(GameObject go, short playerControllerId)
        {
            gameObject = go; unetView = go.GetComponent<NetworkIdentity>(); this.playerControllerId = playerControllerId;
        }
        public bool IsValid { get { return playerControllerId != -1; } }
    }

    /// <summary>One end of a connection; here the server's end and the client's end are the same object.</summary>
    public class NetworkConnection
    {
        public int hostId = -1;
        public int connectionId = -1;
        public bool isReady;
        public string address;
        public float lastMessageTime;
        readonly List<PlayerController> m_playerControllers = new List<PlayerController>();
        public List<PlayerController> playerControllers { get { return m_playerControllers; } }
        public bool isConnected { get { return hostId != -1; } }
        public void Disconnect() { NetworkServer.RemoveConnection(this); }
        public override string ToString() { return string.Format("hostId: {0} connectionId: {1} isReady: {2}", hostId, connectionId, isReady); }
    }

    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal NetworkInstanceId m_netId;
        internal NetworkConnection m_clientAuthorityOwner;
        internal short m_playerControllerId = -1;
        internal bool m_isLocalPlayer;
        internal bool m_sceneObject;
        public bool serverOnly, localPlayerAuthority;

        public NetworkInstanceId netId { get { return m_netId; } }
        public bool isServer { get { return NetworkServer.active && !m_netId.IsEmpty(); } }
        public bool isClient { get { return NetworkClient.active && !m_netId.IsEmpty(); } }
        public bool isLocalPlayer { get { return m_isLocalPlayer; } }
        public bool hasAuthority { get { return m_isLocalPlayer || isServer; } }
        public short playerControllerId { get { return m_playerControllerId; } }
        public NetworkConnection connectionToClient { get { return m_clientAuthorityOwner; } }
        public NetworkConnection connectionToServer { get { return m_clientAuthorityOwner; } }

        internal NetworkBehaviour[] Behaviours { get { return GetComponents<NetworkBehaviour>(); } }

        void OnDestroy() { NetworkServer.s_objects.Remove(m_netId); NetworkClient.s_objects.Remove(this); }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        internal static readonly Dictionary<int, (Type type, CmdDelegate call)> s_cmds = new Dictionary<int, (Type, CmdDelegate)>();
        internal static readonly Dictionary<int, (Type type, CmdDelegate call)> s_rpcs = new Dictionary<int, (Type, CmdDelegate)>();
        uint m_SyncVarDirtyBits;

        NetworkIdentity identity { get { return GetComponent<NetworkIdentity>(); } }
        public bool isServer { get { NetworkIdentity id = identity; return id != null && id.isServer; } }
        public bool isClient { get { NetworkIdentity id = identity; return id != null && id.isClient; } }
        public bool isLocalPlayer { get { NetworkIdentity id = identity; return id != null && id.isLocalPlayer; } }
        public bool hasAuthority { get { NetworkIdentity id = identity; return id != null && id.hasAuthority; } }
        public NetworkInstanceId netId { get { NetworkIdentity id = identity; return id != null ? id.netId : default(NetworkInstanceId); } }
        public short playerControllerId { get { NetworkIdentity id = identity; return id != null ? id.playerControllerId : (short)-1; } }
        public NetworkConnection connectionToClient { get { return identity?.connectionToClient; } }
        public NetworkConnection connectionToServer { get { return identity?.connectionToServer; } }
        protected uint syncVarDirtyBits { get { return m_SyncVarDirtyBits; } }
        internal uint syncVarDirtyBitsValue { get { return m_SyncVarDirtyBits; } }

        public static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func) { s_cmds[cmdHash] = (invokeClass, func); }
        public static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func) { s_rpcs[cmdHash] = (invokeClass, func); }

        /// <summary>Sets a synced field; a change marks its bit dirty so the server sends it on.</summary>
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (EqualityComparer<T>.Default.Equals(value, fieldValue)) return;
            fieldValue = value;
            SetDirtyBit(dirtyBit);
        }
        public void SetDirtyBit(uint dirtyBit) { m_SyncVarDirtyBits |= dirtyBit; }
        public void ClearAllDirtyBits() { m_SyncVarDirtyBits = 0u; }

        /// <summary>A client's command message: (length, type 5, command hash, netId, args), run on the server's object.</summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
        {
            // The message is delivered at once, in this call, to the server's object. The
            // channelId argument is ignored here, while UNet queues the message on that channel.
            // The same holds for SendRPCInternal.
            if (!NetworkClient.active) { Debug.LogError("Send command attempted with no client running [client=" + NetworkClient.allClients.Count + "]."); return; }
            NetworkServer.Deliver(writer.ToArray(), s_cmds, cmdName, true);
        }

        /// <summary>The server's RPC message: (length, type 2, rpc hash, netId, args), run on the clients' object.</summary>
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!isServer) { Debug.LogWarning("ClientRpc call on un-spawned object " + rpcName); return; }
            NetworkServer.Deliver(writer.ToArray(), s_rpcs, rpcName, false);
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { if (!initialState) writer.WritePackedUInt32(0u); return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { if (!initialState) reader.ReadPackedUInt32(); }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
    }

    /// <summary>The server side: its connections, the spawned objects by netId, message delivery and sync.</summary>
    public static class NetworkServer
    {
        internal static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static readonly List<NetworkConnection> s_connections = new List<NetworkConnection>();
        static uint s_nextNetId = 1;
        static int s_nextConnectionId;

        public static bool active { get; private set; }
        public static bool localClientActive { get; internal set; }
        public static ReadOnlyCollection<NetworkConnection> connections { get { return s_connections.AsReadOnly(); } }
        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects { get { return s_objects; } }

        internal static void Start() { active = true; }

        public static void Shutdown()
        {
            foreach (NetworkConnection c in s_connections) { c.isReady = false; c.hostId = -1; }
            s_connections.Clear();
            foreach (NetworkIdentity id in s_objects.Values) if (id != null) { id.m_netId = default(NetworkInstanceId); id.m_isLocalPlayer = false; }
            s_objects.Clear();
            active = false; localClientActive = false;
            s_nextConnectionId = 0;
        }

        internal static NetworkConnection AddConnection(string address)
        {
            var conn = new NetworkConnection { hostId = 0, connectionId = s_nextConnectionId++, address = address };
            s_connections.Add(conn);
            return conn;
        }
        internal static void RemoveConnection(NetworkConnection conn)
        {
            s_connections.Remove(conn);
            conn.isReady = false; conn.hostId = -1;
        }

        public static void SetClientReady(NetworkConnection conn) { conn.isReady = true; }

        /// <summary>Gives every NetworkIdentity of the loaded scene its netId, as the server does on start and scene change.</summary>
        public static bool SpawnObjects()
        {
            if (!active) return false;
            foreach (NetworkIdentity id in Object.FindObjectsOfType<NetworkIdentity>()) { id.m_sceneObject = true; Spawn(id.gameObject); }
            return true;
        }

        public static void Spawn(GameObject obj)
        {
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (id == null) { Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj); return; }
            if (!id.m_netId.IsEmpty()) return;
            id.m_netId = new NetworkInstanceId(s_nextNetId++);
            s_objects[id.m_netId] = id;
            if (NetworkClient.active) NetworkClient.s_objects.Add(id);
            foreach (NetworkBehaviour b in id.Behaviours) { b.OnStartServer(); if (NetworkClient.active) b.OnStartClient(); }
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            NetworkIdentity id = player.GetComponent<NetworkIdentity>() ?? player.AddComponent<NetworkIdentity>();
            id.m_playerControllerId = playerControllerId;
            id.m_clientAuthorityOwner = conn;
            id.m_isLocalPlayer = conn.address == NetworkManager.LocalAddress;
            conn.playerControllers.Add(new PlayerController(player, playerControllerId));
            Spawn(player);
            if (id.m_isLocalPlayer) foreach (NetworkBehaviour b in id.Behaviours) b.OnStartLocalPlayer();
            return true;
        }

        public static void Destroy(GameObject obj)
        {
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (id != null) s_objects.Remove(id.m_netId);
            Object.Destroy(obj);
        }

        /// <summary>
        /// Reads the message header the game wrote (length, type, hash, netId), finds the spawned object
        /// and the behaviour of the registered type, and calls the game's invoke delegate with the rest.
        /// Host and clients share this process's objects, so the object is the same on either end.
        /// </summary>
        internal static void Deliver(byte[] message, Dictionary<int, (Type type, NetworkBehaviour.CmdDelegate call)> table, string name, bool command)
        {
            var reader = new NetworkReader(message);
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId netId = reader.ReadNetworkId();
            if (!table.TryGetValue(hash, out var entry)) { Debug.LogError("Found no receiver for incoming " + (command ? "command " : "rpc ") + name); return; }
            if (!s_objects.TryGetValue(netId, out NetworkIdentity id) || id == null) { Debug.LogWarning("Instance not found when handling " + name + " [netId=" + netId + "]"); return; }
            if (!command && !s_connections.Any(c => c.isReady)) return;
            foreach (NetworkBehaviour b in id.Behaviours)
                if (entry.type.IsInstanceOfType(b)) { entry.call(b, reader); return; }
        }

        /// <summary>Each frame: the dirty synced values of every spawned object are serialized and read back by the clients.</summary>
        internal static void Update()
        {
            // Runs on every LateUpdate of the manager for each behaviour with dirty bits. UNet
            // waits for each behaviour's syncInterval, 0.1 seconds by default, so changes made
            // within one frame are sent here more often than in UNet.
            if (!active) return;
            foreach (NetworkIdentity id in s_objects.Values.ToArray())
            {
                if (id == null) continue;
                foreach (NetworkBehaviour b in id.Behaviours)
                {
                    if (b.syncVarDirtyBitsValue == 0u) continue;
                    var writer = new NetworkWriter();
                    b.OnSerialize(writer, false);
                    b.ClearAllDirtyBits();
                    if (NetworkClient.active) b.OnDeserialize(new NetworkReader(writer), false);
                }
            }
        }
    }

    /// <summary>The client side; in this process the host's local client is the one client.</summary>
    public class NetworkClient
    {
        static readonly List<NetworkClient> s_clients = new List<NetworkClient>();
        /// <summary>The objects the client has (UNet's ClientScene.objects), apart from the server's table.</summary>
        internal static readonly List<NetworkIdentity> s_objects = new List<NetworkIdentity>();
        NetworkConnection m_connection;

        public static List<NetworkClient> allClients { get { return s_clients; } }
        public static bool active { get { return s_clients.Count > 0; } }
        public NetworkConnection connection { get { return m_connection; } }
        public bool isConnected { get { return m_connection != null && m_connection.isConnected; } }
        /// <summary>
        /// Always "localhost" in this stub, whatever networkAddress holds. UNet reports the address
        /// the client was connected to.
        /// </summary>
        public string serverIp { get { return "localhost"; } }

        internal static NetworkClient ConnectLocal(NetworkConnection conn)
        {
            var client = new NetworkClient { m_connection = conn };
            s_clients.Add(client);
            NetworkServer.localClientActive = true;
            return client;
        }
        public void Disconnect() { s_clients.Remove(this); }
        public static void ShutdownAll() { s_clients.Clear(); s_objects.Clear(); }

        /// <summary>A stopped client's objects go with it: the spawned ones are destroyed, the scene's switched off.</summary>
        internal static void DestroyClientObjects()
        {
            foreach (NetworkIdentity id in s_objects.ToArray())
            {
                if (id == null) continue;
                if (id.m_sceneObject) id.gameObject.SetActive(false);
                else Object.Destroy(id.gameObject);
            }
            s_objects.Clear();
        }
    }

    /// <summary>
    /// The manager: StartHost starts the server and the host's local client and runs the callbacks in
    /// order; the base callbacks do UNet's default work (ready, add the player prefab, scene changes).
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        internal const string LocalAddress = "localClient";

        public static NetworkManager singleton;
        public static string networkSceneName = "";

        public bool dontDestroyOnLoad = true;
        public bool autoCreatePlayer = true;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public string onlineScene = "", offlineScene = "";
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public NetworkClient client;
        public bool isNetworkActive;
        string m_pendingScene;

        void InitializeSingleton()
        {
            singleton = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }

        /// <summary>Server and local client in this process: start server, start host, start client, connect, then ready and add player.</summary>
        public virtual NetworkClient StartHost()
        {
            InitializeSingleton();
            NetworkClient.ShutdownAll();
            NetworkServer.Shutdown();
            NetworkServer.Start();
            isNetworkActive = true;
            OnStartServer();
            OnStartHost();
            NetworkConnection conn = NetworkServer.AddConnection(LocalAddress);
            client = NetworkClient.ConnectLocal(conn);
            OnStartClient(client);
            if (!string.IsNullOrEmpty(onlineScene) && onlineScene != offlineScene) ServerChangeScene(onlineScene);
            else NetworkServer.SpawnObjects();
            OnServerConnect(conn);
            OnClientConnect(conn);
            return client;
        }

        public void StopHost()
        {
            OnStopHost();
            StopServer();
            StopClient();
        }

        /// <summary>
        /// Neither StopServer nor StopClient loads offlineScene in this stub. In UNet, stopping the
        /// server or client changes to the offline scene when one is set.
        /// </summary>
        public void StopServer()
        {
            if (!NetworkServer.active) return;
            OnStopServer();
            NetworkServer.Shutdown();
            isNetworkActive = false;
        }

        public void StopClient()
        {
            OnStopClient();
            if (client != null) { client.Disconnect(); client = null; }
            NetworkClient.DestroyClientObjects();
            isNetworkActive = NetworkServer.active;
        }

        /// <summary>Loads the scene for every client; when it has loaded the scene's objects spawn and the clients get ready.</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName)) { Debug.LogError("ServerChangeScene empty scene name"); return; }
            networkSceneName = newSceneName;
            foreach (NetworkConnection c in NetworkServer.connections) c.isReady = false;
            if (m_pendingScene == null) SceneManager.sceneLoaded += OnSceneLoaded;
            m_pendingScene = newSceneName;
            SceneManager.LoadScene(newSceneName);
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != m_pendingScene) return;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            m_pendingScene = null;
            if (this == null || !NetworkServer.active) return;
            NetworkServer.SpawnObjects();
            OnServerSceneChanged(scene.name);
            if (client != null) OnClientSceneChanged(client.connection);
        }

        void LateUpdate() { NetworkServer.Update(); }

        /// <summary>The host goes with its manager's object.</summary>
        void OnDestroy()
        {
            if (singleton != this) return;
            NetworkClient.ShutdownAll();
            NetworkServer.Shutdown();
            singleton = null;
        }

        public virtual void OnStartServer() { }
        public virtual void OnStartHost() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopServer() { }
        public virtual void OnStopHost() { }
        public virtual void OnStopClient() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { NetworkServer.RemoveConnection(conn); }
        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }
        public virtual void OnServerSceneChanged(string sceneName) { }
        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }
        public virtual void OnClientNotReady(NetworkConnection conn) { }
        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            if (conn.playerControllers.Count == 0) Debug.Log("Ready with no player object");
            NetworkServer.SetClientReady(conn);
        }

        /// <summary>The client is connected: with no online scene to wait for, it gets ready and asks for its player.</summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (m_pendingScene != null) return;
            ClientReady(conn);
        }

        public virtual void OnClientSceneChanged(NetworkConnection conn) { ClientReady(conn); }

        void ClientReady(NetworkConnection conn)
        {
            if (conn.isReady) return;
            OnServerReady(conn);
            if (autoCreatePlayer && conn.playerControllers.Count == 0) OnServerAddPlayer(conn, 0);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { AddPlayer(conn, playerControllerId); }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader) { AddPlayer(conn, playerControllerId); }

        void AddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object."); return; }
            if (conn.playerControllers.Any(p => p.playerControllerId == playerControllerId)) { Debug.LogError("There is already a player at that playerControllerId for this connections."); return; }
            GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player.gameObject != null) NetworkServer.Destroy(player.gameObject);
            conn.playerControllers.Remove(player);
        }
    }

    public class NetworkManagerHUD : MonoBehaviour
    {
        public NetworkManager manager;
        public bool showGUI = true;
        public int offsetX, offsetY;

        void Awake() { manager = GetComponent<NetworkManager>(); }

        /// <summary>UNet's HUD keys while the server runs: X stops the host (or the server alone with no client).</summary>
        void Update()
        {
            // Only the X stop key is handled here. There is no OnGUI, so offsetX and offsetY go
            // unused. UNet's HUD also draws its buttons at that offset and starts a server, host
            // or client on S, H or C while nothing runs.
            if (!showGUI || !NetworkServer.active || !Input.GetKeyDown(KeyCode.X)) return;
            if (manager.client != null && manager.client.isConnected) manager.StopHost();
            else manager.StopServer();
        }
    }
}

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress;
        public int port;
        public override string ToString() { return ipAddress; }
    }

    /// <summary>Legacy networking: its connections are the UNet server's connections here.</summary>
    public static class Network
    {
        /// <summary>
        /// Built from UNet's server connections, including the host's own local connection with the
        /// address "localClient", and port is always 0. In Unity, legacy Network keeps its own
        /// connection list, apart from UNet's.
        /// </summary>
        public static NetworkPlayer[] connections
        {
            get { return Networking.NetworkServer.connections.Select(c => new NetworkPlayer { ipAddress = c.address, port = 0 }).ToArray(); }
        }
    }
}
