/*
 * Sends an empty ExitRadite message through the shared framing; any reply is ignored and returns
 * true, so it is removed from the queue.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclExitRadiate : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proExitRadiate pak = new proExitRadiate();


            byte[] buffer = GetByteArray<proExitRadiate>(pak, (int)Command.Type.ExitRadite);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            return true;
        }
    }
}
