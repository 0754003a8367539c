/*
 * Keeps one match's shared state for networked play: control-point owner, two team scores, a start
 * countdown, the winning team and capture progress, plus a periodic item refresh. Values are set
 * through the Sync* properties, which route to server-side Cmd methods, run locally on a host or
 * sent as a message from a remote client. Those methods write through the Networkm_ properties to
 * raise a dirty bit, so OnSerialize sends only changed fields and OnDeserialize applies them on
 * clients. Every instance copies the current values into OccupyPointController each frame, and
 * every 60 seconds it asks the server to broadcast a PropManager refresh.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

namespace TALTATOR
{
    /// <summary>
    /// UDS 多人同步游戏数据(控制点/积分/胜者/开始倒计时)
    /// </summary>
    [RequireComponent(typeof(NetworkIdentity))]
    public class SyncGameData : NetworkBehaviour
    {
        #region SyncVariables
        /// <summary>
        /// Only the server should change these, and only through the matching Networkm_ property,
        /// whose dirty bit follows declaration order from 1 for this field up to 64 for
        /// m_syncCursorProgress; clients get their values from OnDeserialize.
        /// </summary>
        [SyncVar]
        private int m_syncOccupyBelong          = -1;   // 控制点归属
        [SyncVar]
        private int m_syncTeam1Score            = 0;    // Team1积分
        [SyncVar]
        private int m_syncTeam2Score            = 0;    // Team2积分
        [SyncVar]
        private bool m_syncStart                = false;// [保留]开始游戏
        /// <summary>
        /// Starts at 10, but SyncStartTime and CmdSetStartTime take an int, so values set through
        /// them are always whole numbers even though the field and its wire encoding are float.
        /// </summary>
        [SyncVar]
        private float m_syncStartTime           = 10;   // 开始游戏倒计时
        [SyncVar]
        private int m_syncWinTeam               = -1;   // 游戏胜者
        [SyncVar]
        private float m_syncCursorProgress      = 0f;   // 夺取进度
        #endregion

        private bool m_initGameProperties = false; 
        private bool m_bHasChangeServerPlayer = false;                      // 已改变Server的玩家数据   // server网络依赖
        [HideInInspector]
        public bool initGameDatas = false;                                  // 是否已从服务器同步数据过来 // server/client依赖
        #region override methoed
        /// <summary>
        /// Start dereferences this on clients and in offline mode, so it must be assigned for those
        /// cases.
        /// </summary>
        public OccupyPoint occupyPoint;                                     // 挂载控制点
        /// <summary>
        /// Seconds accumulated toward the next prop refresh; compared against m_refreshPropsTime
        /// (60) in Update.
        /// </summary>
        private float m_refreshPropsTimer = 0f;
        private float m_refreshPropsTime = 60f;


        private void Awake()
        {

        }
     
        private void Start()
        {
            // The control point component stays enabled only on an online server; any plain
            // client, and every instance in offline mode, turns it off.
            if (!isServer || Util.s_offlineMode) {
                occupyPoint.enabled = false;
            }
        }

        private void Update()
        {
            // Runs on every instance, server or client, so OccupyPointController always reflects
            // the latest local copy of the synced values.
            SyncProperty();
            m_refreshPropsTimer += Time.deltaTime;
            // The timer restarts at zero instead of subtracting 60, so overshoot is dropped: a
            // frame that reaches 60.03 resets to 0, and the next refresh comes a full 60 seconds
            // later.
            if(m_refreshPropsTimer >= m_refreshPropsTime) {
                m_refreshPropsTimer = 0f;
                RefreshProps();
            }
        }

        private void FixedUpdate()
        {
        }
        #endregion
        #region [ServerAuthority]
        [Command]
        void CmdProvidPlayerPropertyToServer(bool isFire, int hp, int layer, int mp, float moveSpeed, bool isStuck, bool isSkillLocked, bool isServerPlayer)
        {
        }
        
        /// <summary>
        /// 向Server传输数据
        /// </summary>
        [ClientCallback]
        public void TransmitProperty()
        {
            if (!NetworkClient.active) {
                return;
            }

        }

        /// <summary>
        /// 设置客户端本地数据
        /// </summary>
        void SyncProperty()
        {
            // Copies six of the seven synced values into the controller singleton; m_syncStart is
            // the one left out.
            OccupyPointController.Instance.OccupyBelong = m_syncOccupyBelong;
            OccupyPointController.Instance.Team1Score = m_syncTeam1Score;
            OccupyPointController.Instance.Team2Score = m_syncTeam2Score;
            OccupyPointController.Instance.StartTime = m_syncStartTime;
            OccupyPointController.Instance.WinTeam = m_syncWinTeam;
            OccupyPointController.Instance.CursorProgress = m_syncCursorProgress;

            OccupyPointController.Instance.isGetDataFromServer = true;

        }

        // 控制点归属
        public int SyncOccupyBelong {
            // Write-only: assigning routes the value through CallCmdSetOccupyBelong, so on a host
            // it applies at once, while on a remote client it takes effect only after the server
            // runs the command and the change syncs back.
            set {
                CallCmdSetOccupyBelong(value);
            }
        }
        [Command]
        void CmdSetOccupyBelong(int occupyBelong)
        {
            // Writing through Networkm_syncOccupyBelong rather than the field raises dirty bit 1;
            // a direct field write would not reach already-connected clients.
            this.Networkm_syncOccupyBelong = occupyBelong;
        }
        // Team1得分
        public int SyncTeam1Score {
            set {
                CallCmdSetTeam1Score(value);
            }
        }
        [Command]
        void CmdSetTeam1Score(int team1Score)
        {
            // Like CmdSetOccupyBelong, but raises dirty bit 2.
            this.Networkm_syncTeam1Score = team1Score;
        }
        // Team2得分
        public int SyncTeam2Score {
            set {
                CallCmdSetTeam2Score(value);
            }
        }
        [Command]
        void CmdSetTeam2Score(int team2Score)
        {
            this.Networkm_syncTeam2Score = team2Score;
        }
        // 倒计时开始时间
        public int SyncStartTime {
            set {
                CallCmdSetStartTime(value);
            }
        }
        [Command]
        void CmdSetStartTime(int startTime)
        {
            // The int value becomes a float on the server; for example 5 is stored as 5.0 in
            // m_syncStartTime.
            this.Networkm_syncStartTime = startTime;
        }
        // 胜利阵营
        public int SyncWinTeam {
            set {
                CallCmdSetWinTeam(value);
            }
        }
        [Command]
        void CmdSetWinTeam(int winTeam)
        {
            // Raises dirty bit 32; m_syncWinTeam stays at its starting -1 until this runs.
            this.Networkm_syncWinTeam = winTeam;
        }
        // 设置夺取进度
        public float SyncCursorProgress {
            // Unlike the int setters, this sends the float unchanged with Write rather than as a
            // packed integer.
            set {
                CallCmdSetCursorProgress(value);
            }
        }
        [Command]
        void CmdSetCursorProgress(float cursorProgress)
        {
            this.Networkm_syncCursorProgress = cursorProgress;
        }
        #endregion

        // 刷新道具
        void RefreshProps()
        {
            // Starts the round trip Update, CallCmdRefreshProps, CmdRefreshProps on the server,
            // CallRpcRefreshProps, then RpcRefreshProps on each client.
            CallCmdRefreshProps();
        }
        [Command]
        void CmdRefreshProps()
        {
            // Runs on the server, which then broadcasts the refresh to clients rather than
            // refreshing only itself.
            CallRpcRefreshProps();
        }
        [ClientRpc]
        void RpcRefreshProps()
        {
            // Executed on each client that receives the RPC, a host's local client included.
            PropManager.Instance.Refresh();
        }

        void UNetVersion()
        {
        }

        /// <summary>
        /// These Networkm_ properties are the only code here that raises dirty bits. Each passes
        /// its field by ref with a distinct single-bit mask, and OnSerialize and OnDeserialize test
        /// the same masks in the same order, so a bit or order changed here must change in both.
        /// </summary>
        public int Networkm_syncOccupyBelong {
            get {
                return m_syncOccupyBelong;
            }
            [param: In]
            set {
                base.SetSyncVar<int>(value, ref m_syncOccupyBelong, 1u);
            }
        }
        public int Networkm_syncTeam1Score {
            get {
                return m_syncTeam1Score;
            }
            [param: In]
            set {
                base.SetSyncVar<int>(value, ref m_syncTeam1Score, 2u);
            }
        }

        public int Networkm_syncTeam2Score {
            get {
                return m_syncTeam2Score;
            }
            [param: In]
            set {
                base.SetSyncVar<int>(value, ref m_syncTeam2Score, 4u);
            }
        }

        public bool Networkm_syncStart {
            get {
                return m_syncStart;
            }
            [param: In]
            set {
                base.SetSyncVar<bool>(value, ref m_syncStart, 8u);
            }
        }

        public float Networkm_syncStartTime {
            get {
                return m_syncStartTime;
            }
            [param: In]
            set {
                base.SetSyncVar<float>(value, ref m_syncStartTime, 16u);
            }
        }

        public int Networkm_syncWinTeam {
            get {
                return m_syncWinTeam;
            }
            [param: In]
            set {
                base.SetSyncVar<int>(value, ref m_syncWinTeam, 32u);
            }
        }

        public float Networkm_syncCursorProgress {
            get {
                return m_syncCursorProgress;
            }
            [param: In]
            set {
                // Bit 64 is the highest in use; a new synced field would need 128 here and a
                // matching branch in both serializers.
                base.SetSyncVar<float>(value, ref m_syncCursorProgress, 64u);
            }
        }
      
      
        /// <summary>
        /// Server-side entry point for a received command. It rejects the call when no server is
        /// running, then reads the arguments in the exact order CallCmdProvidPlayerPropertyToServer
        /// wrote them (a bool, three packed ints, a float, three bools) before invoking the method.
        /// </summary>
        protected static void InvokeCmdCmdProvidPlayerPropertyToServer(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdProvidPlayerPropertyToServer called on client.");
                return;
            }
            
            ((SyncGameData)obj).CmdProvidPlayerPropertyToServer(reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadSingle(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadBoolean());
        }
        /// <summary>
        /// Reads one packed value and casts it back to int; the cast restores negatives such as -1,
        /// which the sender wrote as a large unsigned number.
        /// </summary>
        protected static void InvokeCmdCmdSetOccupyBelong(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetOccupyBelong called on client.");
                return;
            }
           
            ((SyncGameData)obj).CmdSetOccupyBelong((int)reader.ReadPackedUInt32());
        }
        protected static void InvokeCmdCmdSetTeam1Score(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetTeam1Score called on client.");
                return;
            }
            
            ((SyncGameData)obj).CmdSetTeam1Score((int)reader.ReadPackedUInt32());
        }
        protected static void InvokeCmdCmdSetTeam2Score(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetTeam2Score called on client.");
                return;
            }
            
            ((SyncGameData)obj).CmdSetTeam2Score((int)reader.ReadPackedUInt32());
        }
        /// <summary>
        /// The packed value arrives as an int and widens to float only inside CmdSetStartTime.
        /// </summary>
        protected static void InvokeCmdCmdSetStartTime(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetStartTime called on client.");
                return;
            }
         
            ((SyncGameData)obj).CmdSetStartTime((int)reader.ReadPackedUInt32());
        }
        protected static void InvokeCmdCmdSetWinTeam(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetWinTeam called on client.");
                return;
            }
          
            ((SyncGameData)obj).CmdSetWinTeam((int)reader.ReadPackedUInt32());
        }
        /// <summary>
        /// Reads a raw float, matching the Write call in CallCmdSetCursorProgress.
        /// </summary>
        protected static void InvokeCmdCmdSetCursorProgress(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdSetCursorProgress called on client.");
                return;
            }
            
            ((SyncGameData)obj).CmdSetCursorProgress(reader.ReadSingle());
        }
        /// <summary>
        /// No arguments follow the header, so nothing is read before the command runs.
        /// </summary>
        protected static void InvokeCmdCmdRefreshProps(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("Command CmdRefreshProps called on client.");
                return;
            }
           
            ((SyncGameData)obj).CmdRefreshProps();
        }

        
        /// <summary>
        /// Client-side sender for a command. It refuses when no client is active, runs the command
        /// in place when this instance is also the server, and otherwise serializes the call into a
        /// message for the server.
        /// </summary>
        public void CallCmdProvidPlayerPropertyToServer(bool isFire, int hp, int layer, int mp, float moveSpeed, bool isStuck, bool isSkillLocked, bool isServerPlayer)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdProvidPlayerPropertyToServer called on server.");
                return;
            }
            // On a host the command runs directly, skipping serialization and the network.
            if (base.isServer) {

                this.CmdProvidPlayerPropertyToServer(isFire, hp, layer, mp, moveSpeed, isStuck, isSkillLocked, isServerPlayer);
                return;
            }
          
            NetworkWriter networkWriter = new NetworkWriter();
            // Fixed header shared by every command sender here; CallRpcRefreshProps writes 2 in
            // place of the 5.
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            // The id registered in the static constructor, which the receiver uses to pick
            // InvokeCmdCmdProvidPlayerPropertyToServer.
            networkWriter.WritePackedUInt32((uint)kCmdCmdProvidPlayerPropertyToServer);
            // The network id tells the receiver which SyncGameData object the command targets.
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(isFire);
            // Signed ints are cast to uint for packed encoding; a negative value such as -1 is
            // sent as 4294967295 and restored by the (int) cast on the reading side.
            networkWriter.WritePackedUInt32((uint)hp);
            networkWriter.WritePackedUInt32((uint)layer);
            networkWriter.WritePackedUInt32((uint)mp);
            networkWriter.Write(moveSpeed);
            networkWriter.Write(isStuck);
            networkWriter.Write(isSkillLocked);
            networkWriter.Write(isServerPlayer);
            // Channel 0 is used by every sender in this class.
            base.SendCommandInternal(networkWriter, 0, "CmdProvidPlayerPropertyToServer");
        }
        public void CallCmdSetOccupyBelong(int occupyBelong)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetOccupyBelong called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetOccupyBelong(occupyBelong);
                return;
            }
            
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetOccupyBelong);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            // The write order here must match the single read in InvokeCmdCmdSetOccupyBelong.
            networkWriter.WritePackedUInt32((uint)occupyBelong);
            base.SendCommandInternal(networkWriter, 0, "CmdSetOccupyBelong");
        }
        public void CallCmdSetTeam1Score(int team1Score)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetTeam1Score called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetTeam1Score(team1Score);
                return;
            }
            
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetTeam1Score);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)team1Score);
            base.SendCommandInternal(networkWriter, 0, "CmdSetTeam1Score");
        }
        public void CallCmdSetTeam2Score(int team2Score)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetTeam2Score called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetTeam2Score(team2Score);
                return;
            }
           
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetTeam2Score);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)team2Score);
            base.SendCommandInternal(networkWriter, 0, "CmdSetTeam2Score");
        }
        /// <summary>
        /// Takes an int like SyncStartTime, so fractional countdown values cannot be sent through
        /// it.
        /// </summary>
        public void CallCmdSetStartTime(int startTime)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetStartTime called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetStartTime(startTime);
                return;
            }
            
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetStartTime);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)startTime);
            base.SendCommandInternal(networkWriter, 0, "CmdSetStartTime");
        }
        public void CallCmdSetWinTeam(int winTeam)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetWinTeam called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetWinTeam(winTeam);
                return;
            }
           
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetWinTeam);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            networkWriter.WritePackedUInt32((uint)winTeam);
            base.SendCommandInternal(networkWriter, 0, "CmdSetWinTeam");
        }
        public void CallCmdSetCursorProgress(float cursorProgress)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("Command function CmdSetCursorProgress called on server.");
                return;
            }
            if (base.isServer) {

                this.CmdSetCursorProgress(cursorProgress);
                return;
            }
           
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSetCursorProgress);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            // The float is written raw in four bytes, unlike the packed ints of the other setters.
            networkWriter.Write(cursorProgress);
            base.SendCommandInternal(networkWriter, 0, "CmdSetCursorProgress");
        }
        /// <summary>
        /// Only the id and network id are written, since the command carries no data.
        /// </summary>
        public void CallCmdRefreshProps()
        {
            if (!NetworkClient.active)
            {

                UnityEngine.Debug.LogError("Command function CmdRefreshProps called on server.");
                return;
            }
            // On a host the refresh command runs immediately, so its RPC is sent in the same
            // frame.
            if (base.isServer) {

                this.CmdRefreshProps();
                return;
            }
           
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdRefreshProps);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            base.SendCommandInternal(networkWriter, 0, "CmdRefreshProps");
        }
    
        /// <summary>
        /// Client-side entry for the refresh RPC; it refuses to run when no client is active, which
        /// is the case on a dedicated server.
        /// </summary>
        protected static void InvokeRpcRpcRefreshProps(NetworkBehaviour obj, NetworkReader reader)
        {
            if (!NetworkClient.active) {

                UnityEngine.Debug.LogError("RPC RpcRefreshProps called on server.");
                return;
            }
            
            ((SyncGameData)obj).RpcRefreshProps();
        }

       
        /// <summary>
        /// Server-only broadcaster: it builds the RPC message and hands it to SendRPCInternal,
        /// which delivers it to clients observing this object.
        /// </summary>
        public void CallRpcRefreshProps()
        {
            if (!NetworkServer.active) {

                UnityEngine.Debug.LogError("RPC Function RpcRefreshProps called on client.");
                return;
            }
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)2);
            networkWriter.WritePackedUInt32((uint)kRpcRpcRefreshProps);
            networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
            base.SendRPCInternal(networkWriter, 0, "RpcRefreshProps");
        }
        /// <summary>
        /// Runs once before any instance exists and binds each hash id to its Invoke handler.
        /// Senders write the same id, so client and server must register identical numbers for a
        /// command or RPC to be dispatched.
        /// </summary>
        static SyncGameData() {
            kCmdCmdProvidPlayerPropertyToServer = -2128382097;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdProvidPlayerPropertyToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdProvidPlayerPropertyToServer));
            kCmdCmdSetOccupyBelong = -1194356839;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetOccupyBelong, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetOccupyBelong));
            kCmdCmdSetTeam1Score = -905923607;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetTeam1Score, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetTeam1Score));
            kCmdCmdSetTeam2Score = -877294456;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetTeam2Score, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetTeam2Score));
            kCmdCmdSetStartTime = -415307132;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetStartTime, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetStartTime));
            kCmdCmdSetWinTeam = 1046879694;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetWinTeam, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetWinTeam));
            kCmdCmdSetCursorProgress = -1675428722;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdSetCursorProgress, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetCursorProgress));
            kCmdCmdRefreshProps = 114492876;
            NetworkBehaviour.RegisterCommandDelegate(typeof(SyncGameData), kCmdCmdRefreshProps, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRefreshProps));
            kRpcRpcRefreshProps = 197925026;
            // The RPC is registered through RegisterRpcDelegate but uses the same CmdDelegate
            // shape as the command handlers.
            NetworkBehaviour.RegisterRpcDelegate(typeof(SyncGameData), kRpcRpcRefreshProps, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRefreshProps));
            // Adds "SyncGameData" with channel 0 to NetworkCRC's list of registered behaviours.
            NetworkCRC.RegisterBehaviour("SyncGameData", 0);
        }
        /// <summary>
        /// Encodes state for clients and returns whether anything was written. With forceAll, all
        /// seven fields go out in declaration order with no mask; otherwise a dirty-bit mask is
        /// written, followed only by the fields whose bits are set, in ascending bit order.
        /// </summary>
        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            if (forceAll) {

                // This order must match the initialState branch of OnDeserialize field for field.
                writer.WritePackedUInt32((uint)this.m_syncOccupyBelong);
                writer.WritePackedUInt32((uint)this.m_syncTeam1Score);
                writer.WritePackedUInt32((uint)this.m_syncTeam2Score);
                writer.Write(this.m_syncStart);
                writer.Write(this.m_syncStartTime);
                writer.WritePackedUInt32((uint)this.m_syncWinTeam);
                writer.Write(this.m_syncCursorProgress);
                return true;
            }

            bool result = false;

            // The mask is written just once, before the first dirty field, so the reader sees it
            // first. For example, with bits 2 and 64 dirty the output is the mask 66, then
            // m_syncTeam1Score, then m_syncCursorProgress.
            if ((base.syncVarDirtyBits & 1u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
                writer.WritePackedUInt32((uint)this.m_syncOccupyBelong);
            }

            if ((base.syncVarDirtyBits & 2u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
              
                writer.WritePackedUInt32((uint)this.m_syncTeam1Score);
            }
            if ((base.syncVarDirtyBits & 4u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
                
                writer.WritePackedUInt32((uint)this.m_syncTeam2Score);
            }
            if ((base.syncVarDirtyBits & 8u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
                
                writer.Write(this.m_syncStart);
            }
            if ((base.syncVarDirtyBits & 16u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
              
                writer.Write(this.m_syncStartTime);
            }
            if ((base.syncVarDirtyBits & 32u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
               
                writer.WritePackedUInt32((uint)this.m_syncWinTeam);
            }
            if ((base.syncVarDirtyBits & 64u) != 0u) {
                if (!result) {

                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    result = true;
                }
                
                writer.Write(this.m_syncCursorProgress);
            }

            // With no dirty field the mask is still written, so OnDeserialize always finds a mask
            // to read; returning false reports that no field changed.
            if (!result) {

                writer.WritePackedUInt32(base.syncVarDirtyBits);
            }
            return result;
        }
        /// <summary>
        /// Applies what OnSerialize sent: a full snapshot read in declaration order when
        /// initialState is true, otherwise a mask followed by only the flagged fields.
        /// </summary>
        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            if (initialState) {

                this.m_syncOccupyBelong = (int)reader.ReadPackedUInt32();
                this.m_syncTeam1Score = (int)reader.ReadPackedUInt32();
                this.m_syncTeam2Score = (int)reader.ReadPackedUInt32();
                this.m_syncStart = reader.ReadBoolean();
                this.m_syncStartTime = reader.ReadSingle();
                this.m_syncWinTeam = (int)reader.ReadPackedUInt32();
                this.m_syncCursorProgress = reader.ReadSingle();
                return;
            }
            // Bits are tested in the same ascending order OnSerialize wrote the fields, and
            // skipping or reordering one would misread every value after it. Continuing the
            // example, mask 66 reads m_syncTeam1Score and then m_syncCursorProgress.
            int num = (int)reader.ReadPackedUInt32();
            if ((num & 1u) != 0u) {
                this.m_syncOccupyBelong = (int)reader.ReadPackedUInt32();
            }
            if ((num & 2u) != 0u) {
                this.m_syncTeam1Score = (int)reader.ReadPackedUInt32();
            }
            if ((num & 4u) != 0u) {
                this.m_syncTeam2Score = (int)reader.ReadPackedUInt32();
            }
            if ((num & 8u) != 0u) {
                this.m_syncStart = reader.ReadBoolean();
            }
            if ((num & 16u) != 0u) {
                this.m_syncStartTime = reader.ReadSingle();
            }
            if ((num & 32u) != 0u) {
                this.m_syncWinTeam = (int)reader.ReadPackedUInt32();
            }
            if ((num & 64u) != 0u) {
                this.m_syncCursorProgress = reader.ReadSingle();
            }
        }
        /// <summary>
        /// Hash ids assigned in the static constructor; the CallCmd and CallRpc methods write them,
        /// and the registered handlers are looked up by them.
        /// </summary>
        private static int kCmdCmdProvidPlayerPropertyToServer;
        private static int kCmdCmdSetOccupyBelong;
        private static int kCmdCmdSetTeam1Score;
        private static int kCmdCmdSetTeam2Score;
        private static int kCmdCmdSetStartTime;
        private static int kCmdCmdSetWinTeam;
        private static int kCmdCmdSetCursorProgress;
        private static int kCmdCmdRefreshProps;
        private static int kRpcRpcRefreshProps;
    }
}
