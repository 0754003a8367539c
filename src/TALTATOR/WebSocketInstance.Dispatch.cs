using UnityEngine;

namespace TALTATOR
{
    /// <summary>The main thread's side of the socket: received frames and a drop go to wsProtocalManager.</summary>
    public partial class WebSocketInstance
    {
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
}
