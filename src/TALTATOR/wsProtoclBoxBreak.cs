/*
 * Reports a broken box by its position and, on reply, spawns each listed item through GameLogic's
 * item manager.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclBoxBreak : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proBoxBreak pak = new proBoxBreak();

            // args[0] and args[1] must be boxed floats, because unboxing an int or a double throws
            // InvalidCastException.
            pak.X = (float)args[0];
            pak.Z = (float)args[1];

            byte[] buffer = GetByteArray<proBoxBreak>(pak, (int)Command.Type.BoxBreak);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            // Same retry rule as the bombing handler: the reply returns false while a game has
            // started but GameLogic is missing.
            if (GameLogic.Instance == null)
            {
                if (wsProtocalManager.Instance.isGameStart)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            proBoxBreak pak = GetObject<proBoxBreak>(data);

            for (int i = 0; i < pak.itemLists.Count; ++i)
            {
                int type = pak.itemLists[i].Type;
                int id = pak.itemLists[i].Id;
                float x = pak.itemLists[i].X;
                float z = pak.itemLists[i].Z;
                // Items are placed on the ground plane at y = 0.
                GameLogic.Instance.GameItemManager.CreateItem((Defined.ItemType)type, id, new Vector3(x, 0, z));
            }
            return true;
        }
    }
}
