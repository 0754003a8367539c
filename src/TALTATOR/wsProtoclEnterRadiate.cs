/*
 * Sends an empty EnterRadite message through the shared framing; any reply is ignored and returns
 * true, so it is removed from the queue.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclEnterRadiate : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proEnterRadiate pak = new proEnterRadiate();


            byte[] buffer = GetByteArray<proEnterRadiate>(pak, (int)Command.Type.EnterRadite);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            return true;
        }
    }
}
