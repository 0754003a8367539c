/*
 * Requests an ad reward and applies the server's reply. Saved gold, crystal and ad cooldown are
 * overwritten with the server values, a reward popup opens only when getGold is above zero, and
 * the overlay is closed.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using LitJson;
using System;

namespace TALTATOR
{
    public class wsProtoclAdAward : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proAdAward pak = new proAdAward();


            byte[] buffer = GetByteArray<proAdAward>(pak, (int)Command.Type.AdAward);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            proAdAward pak = GetObject<proAdAward>(data);

            DataCenter.Save().Money = pak.Gold;
            DataCenter.Save().Crystal = pak.Chicken;
            DataCenter.Save().AdTime = pak.ADAwardCdTime;

            // A zero or negative getGold updates the balances without showing a popup.
            int getGold = pak.getGold;
            if (getGold > 0)
            {
                IapGetGoldMenuControl iggmc
                    = UIEventManger.Instance["Iap_GetGoldMenu"].GetComponent<IapGetGoldMenuControl>();
                if (iggmc != null)
                {
                    iggmc.Open();
                    iggmc.SetData(getGold.ToString(), false);
                }
            }

            UIGamePublicControl.Instance.ConcentClose();

            // Always true, so the payload leaves the queue after one pass.
            return true;
        }
    }
}
