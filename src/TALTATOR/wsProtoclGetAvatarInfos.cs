/*
 * Loads avatar shop data. The reply's sale entries, ownership flags, balances and current avatar
 * go into saved data, and then the main menu is swapped for the skin menu.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using LitJson;
using System;

namespace TALTATOR
{
    public class wsProtoclGetAvatarInfos : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proGetAvatarInfos pak = new proGetAvatarInfos();

            byte[] buffer = GetByteArray<proGetAvatarInfos>(pak, (int)Command.Type.GetAvatarInfos);

            return buffer;

        }

        override public bool SetRespone(byte[] data)
        {
            proGetAvatarInfos pak = GetObject<proGetAvatarInfos>(data);

            // sellinfo matches avatarSellInfos index for index, copying costGold, costChicken and
            // the discount; an empty list gives an empty array.
            DataSave.SellInfo[] sellinfo = new DataSave.SellInfo[pak.avatarSellInfos.Count];
            for (int a = 0; a < pak.avatarSellInfos.Count; a++)
            {
                sellinfo [a].costGold = pak.avatarSellInfos [a].costGold;
                sellinfo [a].costChicken = pak.avatarSellInfos [a].costChicken;
                sellinfo [a].discount = pak.avatarSellInfos [a].Discount;
            }
                

            DataCenter.Save().SetSellInfo(sellinfo);
            DataCenter.Save().SetAvatarInfo(pak.isHaves);
            DataCenter.Save().Money = pak.Gold;
            DataCenter.Save().Crystal = pak.Chicken;
            DataCenter.Save().CurAvatar = pak.curAvatar;

            UIMainMenuControl uigmc = UIEventManger.Instance["Main_Menu"].GetComponent<UIMainMenuControl>();
            // The menu swap happens only when the main menu has its control, and it records
            // Main_Menu in before_panel.
            if (uigmc != null)
            {
                uigmc.Close();
                UIChangeSkinMenuControl uicsmc = UIEventManger.Instance["ChangeSkin_Menu"].GetComponent<UIChangeSkinMenuControl>();
                uicsmc.Open();
                uicsmc.UpdateData();
                uicsmc.Reset();
                UIEventManger.Instance.before_panel = "Main_Menu";
            }

            // The overlay is closed and the payload removed from the queue even when no menu was
            // swapped.
            UIGamePublicControl.Instance.ConcentClose();
            return true;
        }
    }
}
