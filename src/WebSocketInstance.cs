using System;
using System.Collections.Concurrent;
using UnityEngine;
using WebSocketSharp;
using LitJson;
using TALTATOR;

/// <summary>
/// The socket to the game server (the Login server of the settings). It opens when a Login frame
/// is sent (or on Connect). Frames from the server (int32 body length, int16 command, int16 error
/// code, the uuid's bytes, the protobuf body) are queued on the socket's thread and handed on the
/// main thread, in Update, to wsProtocalManager: DoRespone(command,
/// body), or errorCode when the error code is not 0. A connection that was open and drops shows
/// wsProtocalManager's dialog.
/// </summary>
public class WebSocketInstance : MonoBehaviour
{
    public enum WS_STATE
    {
        none,
        connecting,
        connected,
        closed,
    }

    public static string url = string.Empty;

    private static WebSocketInstance s_instance;

    /// <summary>The uuid this client has on the server: the one in every frame.</summary>
    public string myUid = string.Empty;

    public WS_STATE State { get; private set; }

    private WebSocket m_socket;
    private bool m_closing;
    private readonly ConcurrentQueue<byte[]> m_frames = new ConcurrentQueue<byte[]>();
    private volatile bool m_lost;

    public static WebSocketInstance Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("WebSocketInstance");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<WebSocketInstance>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        State = WS_STATE.none;
        myUid = DataCenter.Save().GetUUID();
        DataCenter.Save().uid = myUid;
    }

    /// <summary>Opens the socket to url; false when the server can't be reached.</summary>
    public bool Connect()
    {
        if (State == WS_STATE.connected)
        {
            return true;
        }
        State = WS_STATE.connecting;
        m_closing = false;
        m_socket = new WebSocket(url);
        m_socket.Log.Output = (data, file) => { };
        m_socket.OnMessage += OnMessage;
        m_socket.OnClose += OnClose;
        m_socket.Connect();
        State = m_socket.ReadyState == WebSocketState.Open ? WS_STATE.connected : WS_STATE.closed;
        if (State != WS_STATE.connected)
        {
            // A connection that never opened is not a lost one: the connecting mask closes.
            Debug.Log("WebSocketInstance: can't connect to " + url);
            wsProtocalManager.Instance.DisableConnection();
        }
        return State == WS_STATE.connected;
    }

    /// <summary>Sends a frame; a Login frame opens the socket first. Other frames need an open socket.</summary>
    public void Send(byte[] data)
    {
        if (State != WS_STATE.connected && BitConverter.ToInt16(data, 4) == (short)Command.Type.Login)
        {
            Connect();
        }
        if (State == WS_STATE.connected)
        {
            m_socket.Send(data);
        }
    }

    /// <summary>A text message for the server: {"cmd": cmd, "msg": msg}.</summary>
    public void Send(string cmd, JsonData msg)
    {
        if (State == WS_STATE.connected)
        {
            JsonData jd = new JsonData();
            jd["cmd"] = cmd;
            jd["msg"] = msg;
            m_socket.Send(jd.ToJson());
        }
    }

    /// <summary>Closes the socket; showDialog shows the lost-connection dialog as a drop does.</summary>
    public void Close(bool showDialog)
    {
        m_closing = !showDialog;
        if (m_socket != null)
        {
            m_socket.Close();
        }
        State = WS_STATE.closed;
        if (showDialog)
        {
            m_lost = true;
        }
    }

    private void OnMessage(object sender, MessageEventArgs e)
    {
        if (e.IsBinary)
        {
            m_frames.Enqueue(e.RawData);
        }
    }

    private void OnClose(object sender, CloseEventArgs e)
    {
        if (sender != m_socket || State != WS_STATE.connected)
        {
            return;
        }
        State = WS_STATE.closed;
        if (!m_closing)
        {
            m_lost = true;
        }
    }

    /// <summary>
    /// Reads a server frame: the command, the error code, the body (after the uuid, whose length
    /// is what is left between the 8-byte header and the body). False when the bytes are not one.
    /// </summary>
    public static bool ParseFrame(byte[] data, out Command.Type cmd, out int errorCode, out byte[] body)
    {
        cmd = 0;
        errorCode = 0;
        body = null;
        if (data == null || data.Length < 8)
        {
            return false;
        }
        int length = BitConverter.ToInt32(data, 0);
        if (length < 0 || length > data.Length - 8)
        {
            return false;
        }
        cmd = (Command.Type)BitConverter.ToInt16(data, 4);
        errorCode = BitConverter.ToInt16(data, 6);
        body = new byte[length];
        Array.Copy(data, data.Length - length, body, 0, length);
        return true;
    }

    void OnDestroy()
    {
        if (m_socket != null && State == WS_STATE.connected)
        {
            m_closing = true;
            m_socket.Close();
        }
    }

    void Update()
    {
        byte[] data;
        while (m_frames.TryDequeue(out data))
        {
            Command.Type cmd;
            int errorCode;
            byte[] body;
            if (!ParseFrame(data, out cmd, out errorCode, out body))
            {
                Debug.LogError("WebSocketInstance: not a frame, length " + data.Length);
                continue;
            }
            // The frame number the requests echo counts the server's frames.
            DataCenter.State().serverFrameNum++;
            if (errorCode != 0)
            {
                wsProtocalManager.Instance.errorCode = errorCode;
            }
            else
            {
                wsProtocalManager.Instance.DoRespone(cmd, body);
            }
        }
        if (m_lost)
        {
            m_lost = false;
            wsProtocalManager.Instance.ShowDialog();
            wsProtocalManager.Instance.DisableConnection();
        }
    }
}
