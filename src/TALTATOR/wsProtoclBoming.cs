/*
 * Sends an empty Bombing request. On reply, it announces the bombing and passes the radius,
 * position, warning time and damage to GameLogic.SetBombingData.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using System.IO.Compression;

namespace TALTATOR
{
    public class wsProtoclBoming : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proBombing pak = new proBombing();

            byte[] buffer = GetByteArray<proBombing>(pak, (int)Command.Type.Bombing);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            // Without GameLogic, a reply that arrives during a started game returns false so it is
            // retried next frame; outside a game the reply is dropped.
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
            proBombing pak = GetObject<proBombing>(data);

            float r = pak.Radius;
            float x = pak.X;
            float z = pak.Z;
            int warningTime = pak.warningTime;
            int damage = pak.Damage;

            UIGameLogManager.Instance.SetTextWithLcalization("bat_announce_0003");

            GameLogic.Instance.SetBombingData(r, x, z, warningTime, damage);

            return true;
        }
    }
}
