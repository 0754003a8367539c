/*
 * Buys the avatar whose index is passed as a boxed int in args[0]. The reply overwrites gold,
 * crystal, the current avatar and avatar ownership in saved data, then refreshes the skin menu and
 * shows the new skin.
 */
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using LitJson;
using System;

namespace TALTATOR
{
    public class wsProtoclBuyAvatar : wsProtoclBase
    {
        override public byte[] GetRequest(params object[] args)
        {
            proBuyAvatar pak = new proBuyAvatar();
            pak.curAvatar = (int)args[0];

            byte[] buffer = GetByteArray<proBuyAvatar>(pak, (int)Command.Type.BuyAvatar);

            return buffer;
        }

        override public bool SetRespone(byte[] data)
        {
            proBuyAvatar pak = GetObject<proBuyAvatar>(data);

            DataCenter.Save().Money = pak.Gold;
            DataCenter.Save().Crystal = pak.Chicken;
            DataCenter.Save().CurAvatar = pak.curAvatar;
            DataCenter.Save().SetAvatarInfo(pak.isHaves);

            #region -------获得皮肤-------
            UIChangeSkinMenuControl uicsmc
                = UIEventManger.Instance["ChangeSkin_Menu"].GetComponent<UIChangeSkinMenuControl>();
            // If the menu has no UIChangeSkinMenuControl, the data is still saved.
            if (uicsmc != null)
            {
                uicsmc.UpdateData();
                uicsmc.OpenSkinGet();
            }
            #endregion

            // Always closes the overlay and removes the payload from the queue.
            UIGamePublicControl.Instance.ConcentClose();
            return true;
        }
    }
}
