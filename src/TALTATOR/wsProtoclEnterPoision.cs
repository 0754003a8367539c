/*
 * Sends an empty EnterPoision message through the shared framing; any reply is ignored and returns
 * true, so it is removed from the queue.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclEnterPoision : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proEnterPoision pak = new proEnterPoision();


            byte[] buffer = GetByteArray<proEnterPoision>(pak, (int)Command.Type.EnterPoision);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            return true;
        }
    }
}
