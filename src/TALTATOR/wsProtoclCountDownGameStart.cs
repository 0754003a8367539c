/*
 * Requests the game-start countdown and stores the reply's Time in DataCenter state. It then
 * pushes that time to the start-game menu when the menu has its control, and the reply always
 * leaves the queue.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclCountDownGameStart : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proCountdownGameStart pak = new proCountdownGameStart();

            byte[] buffer = GetByteArray<proCountdownGameStart>(pak, (int)Command.Type.CountdownGameStart);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            proCountdownGameStart pak = GetObject<proCountdownGameStart>(data);
            DataCenter.State().startGameTime = pak.Time;
            UIStartGameMenuControl uisgmc = UIEventManger.Instance["StartGame_Menu"].GetComponent<UIStartGameMenuControl>();
            if (uisgmc != null)
            {
                uisgmc.UpDataTime(DataCenter.State().startGameTime);
            }
            return true;
        }
    }
}
