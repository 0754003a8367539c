/*
 * Claims the daily award. The reply sets the saved crystal total and dailyCollectAward, shows the
 * getChicken amount in the reward popup and closes the overlay.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using LitJson;
using System;

namespace TALTATOR
{
    public class wsProtoclDailyAward : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proDailyAward pak = new proDailyAward();


            byte[] buffer = GetByteArray<proDailyAward>(pak, (int)Command.Type.DailyAward);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            proDailyAward pak = GetObject<proDailyAward>(data);

            DataCenter.Save().Crystal = pak.Chicken;
            int getChicken = pak.getChicken;

            DataCenter.Save().dailyCollectAward = pak.dailyCollectAward;

            // Unlike the ad reward, this popup opens even when the amount is zero.
            IapGetGoldMenuControl iggmc
                    = UIEventManger.Instance["Iap_GetGoldMenu"].GetComponent<IapGetGoldMenuControl>();
            if (iggmc != null)
            {
                iggmc.Open();
                iggmc.SetData(getChicken.ToString(), false);
            }

            UIGamePublicControl.Instance.ConcentClose();

            return true;
        }
    }
}
