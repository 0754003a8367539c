/*
 * Sends an empty BombingDamage message; any reply is not read and returns true, so it leaves the
 * queue at once.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclBombingDamage : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proBombingDamage pak = new proBombingDamage();

            byte[] buffer = GetByteArray<proBombingDamage>(pak, (int)Command.Type.BombingDamage);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            return true;
        }
    }
}
