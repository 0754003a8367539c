/*
 * Sends an empty proBase message and, on reply, announces the winner identified by Uid, using that
 * player's name from GameLogic.allPlayer.
 */
using System;
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;

namespace TALTATOR
{
    public class wsProtoclGameWinner : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proBase pak = new proBase();

            byte[] buffer = GetByteArray<proBase>(pak, (int)Command.Type.GameWinner);

            return buffer;
        }
        override public bool SetRespone(byte[] data)
        {
            proBase pak = GetObject<proBase>(data);
            string uid = pak.Uid;

            // If no game exists or the uid is unknown, nothing is shown, but the payload is still
            // removed from the queue.
            if (GameLogic.Instance != null)
            {
                if (GameLogic.Instance.allPlayer != null && GameLogic.Instance.allPlayer.ContainsKey(uid))
                {
                    Character player = GameLogic.Instance.allPlayer[uid];

                    UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0013", player.name);
                }
            }

            return true;
        }



    }
}
