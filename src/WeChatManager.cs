/*
 * Keeps one shared manager. On its first Init it creates a GameObject with a WeChatCallback
 * component and forwards that component's init, login and share events to its own events.
 * Configuration comes from TAConfig.Instance during that first Init, so Login and ShareLink need
 * Init to have run before them.
 */
using System;
using UnityEngine;
    public class WeChatManager
    {
        public delegate void OnInitCallback(string callbackdata);
        public delegate void OnLoginCallback(string callbackdata);
        public delegate void OnShareCallback(string callbackdata);
     
        private static WeChatManager instance = null;
        private static object _lock = new object();

        public event OnInitCallback OnInit;
        public event OnLoginCallback OnLogin;
        public event OnShareCallback OnShare;

        private TAConfig.WeChat wechat;
        private WeChatCallback callback;

        public String loginCode;

        private WeChatManager()
        {
        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the second
        /// null check stops two threads from both creating one.
        /// </summary>
        public static WeChatManager GetInstance()
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new WeChatManager();
                    }
                }
            }
            return instance;
        }

        public void Init(bool cancallback = true)
        {
            // The GameObject and event wiring are made once; later calls reuse the same callback
            // and only repeat callback.Init with the new cancallback value.
            if (callback == null)
            {
                logMgr.Log("WeChatManager--Init:   start");
                GameObject gb = new GameObject("WeChatManager");
                callback = gb.AddComponent<WeChatCallback>();
                callback.OnInit += OnCallbackInit;
                callback.OnLogin += OnCallbackLogin;
                callback.OnShare += OnCallbackShare;
                wechat = TAConfig.Instance.wechat;

                logMgr.Log("WeChatManager--Init:" + wechat.WeChatOpenId);
            }
            callback.Init(cancallback);
        }

        public void Login()
        {
            logMgr.Log("WeChatManager Login");
            logMgr.Log("WeChatManager Init:" + wechat.WeChatOpenId);
        }

        public Boolean IsWXAPPInstalled()
        {
            return false;
        }

        public void Logout()
        {
  
        }

        public void ShareLink()
        {
            String linkURL = wechat.WeChatLinkUrl;
            String linkTag = wechat.WeChatTag;
            String linkTitle = wechat.WeChatTitle;
            String linkDescription = wechat.WeChatDescription;
            String imageURL = wechat.WeChatImgUrl;
            int scenen = 1;
        }

        void OnCallbackInit(string data)
        {
            OnInit(data);
        }

        void OnCallbackLogin(string data)
        {
            // A login reply containing refresh_fail starts Login again instead of raising OnLogin;
            // any other reply is passed on unchanged.
            if (data.Contains("refresh_fail"))
            {
                Login();
            }
            else
            {
                OnLogin(data);
            }
        }

        void OnCallbackShare(string data)
        {
            OnShare(data);
        }
}
