/*
 * Sends an empty ExitPoision message through the shared framing; any reply is ignored and returns
 * true, so it is removed from the queue.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclExitPoision : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proExitPoision pak = new proExitPoision();


            byte[] buffer = GetByteArray<proExitPoision>(pak, (int)Command.Type.ExitPoision);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            return true;
        }
    }
}
