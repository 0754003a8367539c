/*
 * A client that opens its own WebSocket to the server registered as "Login" and sends protobuf
 * commands framed with a binary header carrying its uid. An owner must call its Update each frame,
 * and it sends a heartbeat about every 0.1 seconds. GetByteArray builds the outgoing frames, and
 * they go through Send, which drops them unless the socket is open.
 */
using System;
using System.IO;
using System.Text;
using ProtoBuf;
using CmdType = TALTATOR.Command.Type;
using UnityEngine;
using WebSocketSharp;

namespace TALTATOR
{
    public class TestRobot
    {
        public bool isReady;
        public string uid = string.Empty;
        public string name = string.Empty;
        private WebSocket socket;
        private float timer = 0;

        /// <summary>
        /// ServerManager fills in the server entry through the ref argument; handlers are attached
        /// before Connect so events raised while connecting reach them.
        /// </summary>
        public TestRobot()
        {
            SyrolorGame.Server server = default(SyrolorGame.Server);
            ServerManager.GetServer("Login", ref server);
            socket = new WebSocket(server.url);
            socket.OnOpen += OnOpen;
            socket.OnMessage += OnMessage;
            socket.OnClose += OnClose;
            socket.OnError += OnError;
            socket.Connect();
        }

        public void OnOpen(object sender, EventArgs e)
        {
            Debug.Log("OnOpen + : " + uid);  
        }

        public void OnMessage(object sender, WebSocketSharp.MessageEventArgs args)
        {
            if (RobotManager.Instance != null)
            {
                return;
            }           
        }

        /// <summary>
        /// Messages sent while the socket is connecting or closing are discarded without a log;
        /// only a null socket, as after ColoseSocket, is reported.
        /// </summary>
        public void Send(byte[] data)
        {
            if (socket != null)
            {
                if (socket.ReadyState == WebSocketState.Open)
                {
                    socket.Send(data);
                }     
            }
            else
            {
                Debug.Log(uid + " -----------socket is null--------------.");
            }
        }

        public void OnError(object sender, WebSocketSharp.ErrorEventArgs args)
        {
            Debug.Log("OnError : " + uid + "  " + args.Exception);
            // A socket error here also disables the shared connection held by wsProtocalManager.
            wsProtocalManager.Instance.DisableConnection();
        }

        public void OnClose(object sender, WebSocketSharp.CloseEventArgs args)
        {
            Debug.Log("OnClose: " + uid + "   " + args);
        }

        public void ColoseSocket()
        {
            socket.Close();
            socket = null;
        }

        /// <summary>
        /// Elapsed time is reset to zero rather than reduced by 0.1, so each frame's overshoot is
        /// dropped.
        /// </summary>
        public void Update()
        {
            timer += Time.deltaTime;
            if (timer >= 0.1f)
            {
                timer = 0;
                SendHeartBeat();      
            }
        }

        /// <summary>
        /// Layout: body length as 4 bytes at offset 0, command as a 16-bit value at 4, the server
        /// frame number from offset 6, the UTF-8 uid from offset 8, then the serialized body.
        /// BitConverter writes in the machine's byte order.
        /// </summary>
        protected byte[] GetByteArray<T>(T obj, int cmd)
        {
            byte[] messageBody = null;

            using (var ms = new MemoryStream())
            {
                Serializer.Serialize<T>(ms, obj);

                messageBody = ms.ToArray();
            }

            byte[] nameBytes = Encoding.UTF8.GetBytes(uid);

            int bodyLen = messageBody.Length;
            // Size is body + 4 + 2 + uid + 2; e.g. uid "ab" (2 bytes) with a 10-byte body gives 18
            // bytes, with the body starting at offset 10.
            var buffer = new byte[bodyLen + 4 + 2 + nameBytes.Length + 2];
            var bodyBuffer = BitConverter.GetBytes(bodyLen);
            bodyBuffer.CopyTo(buffer, 0);

            var messageBuffer = BitConverter.GetBytes((Int16)cmd);
            messageBuffer.CopyTo(buffer, 4);
            var serverFrameBuffer = BitConverter.GetBytes(DataCenter.State().serverFrameNum);
            serverFrameBuffer.CopyTo(buffer, 6);

            nameBytes.CopyTo(buffer, 8);

            messageBody.CopyTo(buffer, 6 + nameBytes.Length + 2);

            return buffer;
        }

        public void SendLogin()
        {
            proLogin login = new proLogin();
            login.deviceId = DataCenter.Save().GetDeviceId();

            byte[] buffer = GetByteArray(login, (int)CmdType.Login);
            this.Send(buffer);
        }

        public void SendSetUserName()
        {
            proSetUserName userName = new proSetUserName();
            userName.userName = this.uid;

            byte[] buffer = GetByteArray(userName, (int)CmdType.SetUserName);
            this.Send(buffer);
        }

        public void SendHeartBeat()
        {
            proHeartbeat heartbeat = new proHeartbeat();

            byte[] buffer = GetByteArray(heartbeat, (int)CmdType.Heartbeat);
            this.Send(buffer);
        }

        public void SendSerach()
        {
            proSearch serach = new proSearch();

            byte[] buffer = GetByteArray(serach, (int)CmdType.Search);
            this.Send(buffer);
        }
    }
}
