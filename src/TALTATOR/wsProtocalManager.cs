/*
 * Keeps one persistent object that turns game commands into socket packets and received packets
 * into game updates. InitProtocals fills a map from Command.Type to one handler object.
 * SendRequest asks that handler for bytes and sends them, while DoRespone only queues received
 * payloads, which Update later passes to the same handler's SetRespone. A handler that returns
 * false keeps its payload queued for the next frame. Update also shows pending error notices and
 * acts on flags raised by other code, while coroutines send a heartbeat every ten seconds and,
 * once started, the player's position every second.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ProtoBuf;
using WebSocketSharp;
using LitJson;

using System.Security.Cryptography;

using Syrolor.IAP;

#region events
namespace TALTATOR
{
    public class wsProtocalManager : MonoBehaviour
    {
        #region control variable

        /// <summary>
        /// Set by the heartbeat loop to the realtime clock only while it is zero; since the setter
        /// is public, other code can set it back to zero so the next beat records a fresh time.
        /// </summary>
        public float lastBeatTime { get; set; }

        #endregion

        /// <summary>
        /// Only the first instance to wake is stored; Instance creates one on demand if none exists
        /// yet.
        /// </summary>
        private static wsProtocalManager s_instance = null;

        /// <summary>
        /// 協議字典，用來存取每一項協議的實體
        /// </summary>
        Dictionary<Command.Type, wsProtoclBase> m_protoclMap;

        List<EventData> m_eventList;    //接收數據存儲事件列表
        /// <summary>
        /// Collects entries to drop during one UpdateEvent pass, so the main list isn't changed
        /// while it is being indexed; it is emptied at the end of each pass.
        /// </summary>
        List<EventData> m_eventRemoveList;

        /// <summary>
        /// Raised by ShowDialog and DisableConnection and consumed once by the next Update, which
        /// does the UI work and resets them.
        /// </summary>
        bool m_bShowDialog;
        bool m_bDisableConnnetion;

        /// <summary>
        /// When set, the next Update drops every queued payload after that frame's handlers have
        /// run, including payloads that asked to be retried.
        /// </summary>
        [HideInInspector]
        public bool bClearEventList;

        /// <summary>
        /// While true, Update does nothing until GameLogic exists and is running, so queued
        /// payloads wait instead of reaching handlers early.
        /// </summary>
        [HideInInspector]
        public bool isGameStart = false;

        /// <summary>
        /// Seconds between position updates sent by UpdateGameProperty.
        /// </summary>
        float m_interval = 1.0f;

        Coroutine m_updatePropertyCoroutine;

        /// <summary>
        /// Counts SendRequest calls, including calls for unknown commands.
        /// </summary>
        public int frameNum = 0;

        /// <summary>
        /// A nonzero value makes the next Update show the localized notice "error_" plus the code
        /// and skip event handling for that frame; the value is then reset to zero.
        /// </summary>
        public int errorCode = 0;

        void Awake()
        {
            // A later instance doesn't replace the stored one, but it is still kept across scene
            // loads.
            if (s_instance == null)
            {
                s_instance = this;
            }
            DontDestroyOnLoad(gameObject);

            lastBeatTime = 0;
            //啟動時創建實例字典，初始化協議
            m_protoclMap = new Dictionary<Command.Type, wsProtoclBase>();

            m_eventList = new List<EventData>();
            m_eventRemoveList = new List<EventData>();

            // Dictionary.Add throws on a key that is already present, so this may run only once
            // per instance and each Command.Type can have only one handler.
            InitProtocals();


        }

        void Start()
        {
            // The heartbeat loop starts here and runs for the object's lifetime.
            StartCoroutine(doHeartBeat());
        }

        public static wsProtocalManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // AddComponent runs Awake at once, so the new object is registered and kept
                    // across scene loads before it is returned.
                    GameObject go = new GameObject();
                    go.name = "WebSockedEvent";
                    s_instance = go.AddComponent<wsProtocalManager>();
                }

                return s_instance;
            }
        }

        #region init protocals
        /// <summary>
        /// 向字典中添加協議實例,每個協議在Command.Type中註冊
        /// </summary>
        public void InitProtocals()
        {
            // Each handler object is created once, and the same object serves every send and
            // receive of its command.
            wsProtoclAdAward protoclAdAward = new wsProtoclAdAward();
            m_protoclMap.Add(Command.Type.AdAward, protoclAdAward);
            wsProtoclBoming protoclBoming = new wsProtoclBoming();
            m_protoclMap.Add(Command.Type.Bombing, protoclBoming);
            wsProtoclBoxBreak protoclBoxBreak = new wsProtoclBoxBreak();
            m_protoclMap.Add(Command.Type.BoxBreak, protoclBoxBreak);
            wsProtoclBuyAvatar protoclBuyAvatar = new wsProtoclBuyAvatar();
            m_protoclMap.Add(Command.Type.BuyAvatar, protoclBuyAvatar);
            wsProtoclCountDownGameStart protoclCountDownGameStart = new wsProtoclCountDownGameStart();
            m_protoclMap.Add(Command.Type.CountdownGameStart, protoclCountDownGameStart);
            wsProtoclGetAvatarInfos protoclGetAvatarInfos = new wsProtoclGetAvatarInfos();
            m_protoclMap.Add(Command.Type.GetAvatarInfos, protoclGetAvatarInfos);
            wsProtoclGetBattleStatis protoclGetBattleStatis = new wsProtoclGetBattleStatis();
            m_protoclMap.Add(Command.Type.GetBattleStatis, protoclGetBattleStatis);
            wsProtoclGetIAPInfos protoclGetIAPInfos = new wsProtoclGetIAPInfos();
            m_protoclMap.Add(Command.Type.GetIAPInfos, protoclGetIAPInfos);
            wsProtoclGetLeaderboard protoclGetLeaderboard = new wsProtoclGetLeaderboard();
            m_protoclMap.Add(Command.Type.GetLeaderboard, protoclGetLeaderboard);
            wsProtoclGetPlayerInfos protoclGetPlayerInfos = new wsProtoclGetPlayerInfos();
            m_protoclMap.Add(Command.Type.GetPlayerInfos, protoclGetPlayerInfos);
            wsProtoclHeartBeat protoclHeartBeat = new wsProtoclHeartBeat();
            m_protoclMap.Add(Command.Type.Heartbeat, protoclHeartBeat);
            wsProtoclJoin protoclJoin = new wsProtoclJoin();
            m_protoclMap.Add(Command.Type.JoinRoom, protoclJoin);
            wsProtoclLeave protoclLeave = new wsProtoclLeave();
            m_protoclMap.Add(Command.Type.Leave, protoclLeave);
            wsProtoclLeaveGame protoclLeaveGame = new wsProtoclLeaveGame();
            m_protoclMap.Add(Command.Type.LeaveGame, protoclLeaveGame);
            wsProtoclListPlayers protoclListPlayers = new wsProtoclListPlayers();
            m_protoclMap.Add(Command.Type.ListPlayers, protoclListPlayers);
            wsProtoclLogin protoclLogin = new wsProtoclLogin();
            m_protoclMap.Add(Command.Type.Login, protoclLogin);
            wsProtoclPlayerDead protoclPlayerDead = new wsProtoclPlayerDead();
            m_protoclMap.Add(Command.Type.PlayerDead, protoclPlayerDead);
            wsProtoclProperty protoclProperty = new wsProtoclProperty();
            m_protoclMap.Add(Command.Type.Property, protoclProperty);
            wsProtoclSearch protoclSearch = new wsProtoclSearch();
            m_protoclMap.Add(Command.Type.Search, protoclSearch);
            wsProtoclSelectAvatar protoclSelectAvatar = new wsProtoclSelectAvatar();
            m_protoclMap.Add(Command.Type.SelectAvatar, protoclSelectAvatar);
            wsProtoclSetUserName protoclSetUserName = new wsProtoclSetUserName();
            m_protoclMap.Add(Command.Type.SetUserName, protoclSetUserName);
            wsProtoclSpread protoclSpread = new wsProtoclSpread();
            m_protoclMap.Add(Command.Type.Spread, protoclSpread);
            wsProtoclStart protoclStart = new wsProtoclStart();
            m_protoclMap.Add(Command.Type.Start, protoclStart);
            wsProtoclSupply protoclSupply = new wsProtoclSupply();
            m_protoclMap.Add(Command.Type.Supply, protoclSupply);
            wsProtoclVerifyIAP protoclVerifyIAP = new wsProtoclVerifyIAP();
            m_protoclMap.Add(Command.Type.VerifyIAP, protoclVerifyIAP);
            wsProtoclGameAddHp protoclGameAddHp = new wsProtoclGameAddHp();
            m_protoclMap.Add(Command.Type.GameAddHp, protoclGameAddHp);
            wsProtoclGameAddMp protoclGameAddMp = new wsProtoclGameAddMp();
            m_protoclMap.Add(Command.Type.GameAddMp, protoclGameAddMp);
            wsProtoclGameDeadInfo protoclGameDeadInfo = new wsProtoclGameDeadInfo();
            m_protoclMap.Add(Command.Type.GameDeadInfo, protoclGameDeadInfo);
            wsProtoclGameDropItem protoclGameDropItem = new wsProtoclGameDropItem();
            m_protoclMap.Add(Command.Type.GameDropItem, protoclGameDropItem);
            wsProtoclGameGetItem protoclGameGetItem = new wsProtoclGameGetItem();
            m_protoclMap.Add(Command.Type.GameGetItem, protoclGameGetItem);

            wsProtoclGameIsAiming protoclGameIsAiming = new wsProtoclGameIsAiming();
            m_protoclMap.Add(Command.Type.GameIsAiming, protoclGameIsAiming);
            wsProtoclGameIsFire protoclGameIsFire = new wsProtoclGameIsFire();
            m_protoclMap.Add(Command.Type.GameIsFire, protoclGameIsFire);
            wsProtoclGameIsMelee protoclGameIsMelee = new wsProtoclGameIsMelee();
            m_protoclMap.Add(Command.Type.GameIsMelee, protoclGameIsMelee);
            wsProtoclGameIsMeleeOnce protoclGameIsMeleeOnce = new wsProtoclGameIsMeleeOnce();
            m_protoclMap.Add(Command.Type.GameIsMeleeOnce, protoclGameIsMeleeOnce);
            wsProtoclGameIsShoot protoclGameIsShoot = new wsProtoclGameIsShoot();
            m_protoclMap.Add(Command.Type.GameIsShoot, protoclGameIsShoot);
            wsProtoclGameIsShootOnce protoclGameIsShootOnce = new wsProtoclGameIsShootOnce();
            m_protoclMap.Add(Command.Type.GameIsShootOnce, protoclGameIsShootOnce);

            wsProtoclGameMove protoclGameMove = new wsProtoclGameMove();
            m_protoclMap.Add(Command.Type.GameMove, protoclGameMove);
            wsProtoclGameResurge protoclGameResurge = new wsProtoclGameResurge();
            m_protoclMap.Add(Command.Type.GameResurge, protoclGameResurge);
            wsProtoclGameSelectEmoji protoclGameSelectEmoji = new wsProtoclGameSelectEmoji();
            m_protoclMap.Add(Command.Type.GameSelectEmoji, protoclGameSelectEmoji);
            wsProtoclGameUseItem protoclGameUseItem = new wsProtoclGameUseItem();
            m_protoclMap.Add(Command.Type.GameUseItem, protoclGameUseItem);
            wsProtoclHit protoclHit = new wsProtoclHit();
            m_protoclMap.Add(Command.Type.Hit, protoclHit);

            wsProtoclEnterPoision protoclEnterPoision = new wsProtoclEnterPoision();
            m_protoclMap.Add(Command.Type.EnterPoision, protoclEnterPoision);
            wsProtoclExitPoision protoclExitPoision = new wsProtoclExitPoision();
            m_protoclMap.Add(Command.Type.ExitPoision, protoclExitPoision);
            wsProtoclEnterRadiate protoclEnterRadiate = new wsProtoclEnterRadiate();
            m_protoclMap.Add(Command.Type.EnterRadite, protoclEnterRadiate);
            wsProtoclExitRadiate protoclExitRadiate = new wsProtoclExitRadiate();
            m_protoclMap.Add(Command.Type.ExitRadite, protoclExitRadiate);

            wsProtoclUpdateHp protoclUpdateHp = new wsProtoclUpdateHp();
            m_protoclMap.Add(Command.Type.UpdateHp, protoclUpdateHp);
            wsProtoclUpdateDef protoclUpdateDef = new wsProtoclUpdateDef();
            m_protoclMap.Add(Command.Type.UpdateDef, protoclUpdateDef);
            wsProtoclBombingDamage protoclBombingDamage = new wsProtoclBombingDamage();
            m_protoclMap.Add(Command.Type.BombingDamage, protoclBombingDamage);

            wsProtoclTellServerToBattleStart protoclTellServerToBattleStart = new wsProtoclTellServerToBattleStart();
            m_protoclMap.Add(Command.Type.TellServerToBattleStart, protoclTellServerToBattleStart);
            wsProtoclTellServerToEnterGame protoclTellServerToEnterGame = new wsProtoclTellServerToEnterGame();
            m_protoclMap.Add(Command.Type.TellServerToEnterGame, protoclTellServerToEnterGame);
            wsProtoclGameChangeItem protoclChangeItem = new wsProtoclGameChangeItem();
            m_protoclMap.Add(Command.Type.GameChangeItem, protoclChangeItem);

            wsProtoclDailyAward protoclDailyAward = new wsProtoclDailyAward();
            m_protoclMap.Add(Command.Type.DailyAward, protoclDailyAward);
            
            wsProtoclGameWinner protoclGameWinner = new wsProtoclGameWinner();
            m_protoclMap.Add(Command.Type.GameWinner, protoclGameWinner);
            #endregion
        }

        /// <summary>
        /// args go straight to the handler's GetRequest, which reads them by position and type; for
        /// example, Property takes x, z and the squared distance as floats. Unknown commands are
        /// logged and not sent.
        /// </summary>
        public void SendRequest(Command.Type cmd, params object[] args)
        {
            if (m_protoclMap.ContainsKey(cmd))
            {
                byte[] protoclContant = m_protoclMap[cmd].GetRequest(args);

                WebSocketInstance.Instance.Send(protoclContant);
            }
            else
            {
                Debug.LogError("SendRequest error!! has no this command! : " + cmd);
            }

            // Counted even when nothing was sent.
            frameNum++;
        }

        /// <summary>
        /// Called on the main thread by WebSocketInstance's Update; it only stores the payload so
        /// that handlers run later in this Update.
        /// </summary>
        public void DoRespone(Command.Type cmd, byte[] data)
        {
            try
            {
                EventData eData;
                eData = new EventData();
                eData.cmd = cmd;
                eData.data = data;
                // The payload array is queued by reference, not copied.
                m_eventList.Add(eData);

                // Payloads over 1024 bytes are still queued; the log only flags their size.
                if (data.Length > 1024)
                {
                    Debug.Log("=============data length > 1024!! cmd : " + cmd + "   length : " + data.Length);
                }
            }
            catch (Exception ex)
            {
                // On failure every byte is logged, one line per byte, before the error.
                if (data.Length > 0)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        Debug.Log("--data i : " + i + "  :  " + data[i]);
                    }
                }
                Debug.LogError("--------------DoRespone parse error!! : " + ex + "  data : " + data.Length);
            }
        }

        void Update()
        {
            // Once a game has started, queued payloads and errors wait until GameLogic exists and
            // reports isRun; in the lobby this check is skipped.
            if (isGameStart)
            {
                if (GameLogic.Instance == null)
                {
                    return;
                }
                if (!GameLogic.Instance.isRun)
                {
                    return;
                }
            }


            // With errorCode 103, the socket is closed, isChange is passed as true and the text is
            // looked up under "error_103". Any other code, say 5, leaves the socket open and uses
            // "error_5".
            if (errorCode != 0)
            {
                bool isChange = false;
                if (errorCode == 103)
                {
                    isChange = true;
                    WebSocketInstance.Instance.Close(false);
                }

                UIGamePublicControl.Instance.NoticeOpen();
                string msg = "error_" + errorCode.ToString();
                string text = LocalizationT.Instance.GetText(msg);

                UIGamePublicControl.Instance.SetNoticeData(string.Empty, text, isChange);


                // Reset before returning, so the notice is shown once; queued events run again
                // from the next frame.
                errorCode = 0;

                return;
            }

            // Handlers run before the clear request below, so a clear only drops payloads that
            // stayed queued this frame.
            UpdateEvent();

            if (bClearEventList)
            {
                bClearEventList = false;
                ClearEventList();
            }

            // The position loop is stopped before the dialog is shown.
            if (m_bShowDialog)
            {
                m_bShowDialog = false;

                StopUpdateGameProperty();

                UIDialogManager.Instance.ShowDialog();
            }

            if (m_bDisableConnnetion)
            {
                m_bDisableConnnetion = false;

                UIGamePublicControl.Instance.ConcentClose();
            }
        }

        /// <summary>
        /// 更新事件
        /// </summary>
        void UpdateEvent()
        {

            // Each payload goes to the handler for its command. A true result or an exception
            // marks the payload for removal, while a false result leaves it queued so the same
            // handler tries it again next frame. Payloads with no handler are logged and dropped,
            // and the queue keeps its order.
            if (m_eventList != null && m_eventList.Count > 0)
            {
                for (int i = 0; i < m_eventList.Count; i++)
                {
                    if (m_protoclMap.ContainsKey(m_eventList[i].cmd))
                    {
                        try
                        {
                            if (m_protoclMap[m_eventList[i].cmd].SetRespone(m_eventList[i].data))
                            {

                                m_eventRemoveList.Add(m_eventList[i]);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The check keeps an entry from being marked twice.
                            if (!m_eventRemoveList.Contains(m_eventList[i]))
                            {
                                m_eventRemoveList.Add(m_eventList[i]);
                            }
                            Debug.Log("---UpdateEvent error!! : " + ex.ToString());
                        }
                    }
                    else
                    {
                        Debug.Log("Command is not in list!! cmd: " + m_eventList[i].cmd);
                        m_eventRemoveList.Add(m_eventList[i]);
                    }
                }
                //更新完成后移除相应事件
                for (int i = 0; i < m_eventRemoveList.Count; i++)
                {
                    // EventData is a struct, so Remove matches by value, meaning the same command
                    // and the same array reference, and removes the first such entry.
                    m_eventList.Remove(m_eventRemoveList[i]);
                }

                m_eventRemoveList.Clear();
            }
        }

        void ClearEventList()
        {
            // Drops every queued payload, including payloads waiting for a retry.
            m_eventList.Clear();
            m_eventRemoveList.Clear();
        }

        #region timer
        /// <summary>
        /// 事件數據結構
        /// </summary>
        public struct EventData
        {
            public Command.Type cmd;
            public byte[] data;
        }

        /// <summary>
        /// Loops for the object's lifetime: it records the realtime clock in lastBeatTime only when
        /// that value is zero, sends a Heartbeat through the shared instance, then waits 10
        /// seconds. The first beat is therefore sent inside Start itself.
        /// </summary>
        private IEnumerator doHeartBeat()
        {
            while (true)
            {
                if (lastBeatTime == 0)
                {
                    lastBeatTime = Time.realtimeSinceStartup;
                }
                wsProtocalManager.Instance.SendRequest(Command.Type.Heartbeat);
                yield return new WaitForSeconds(10.0f);
            }
        }




        /// <summary>
        /// Sends the player's x and z and the squared distance from lastBombingPostion every
        /// m_interval seconds. For a player at (3, 0, 4) with lastBombingPostion at the origin, it
        /// sends 3, 4 and 25. The loop ends for good the first time GameLogic is missing or the
        /// socket isn't connected, and it restarts only through StartUpdateGameProperty.
        /// </summary>
        private IEnumerator UpdateGameProperty()
        {
            while (true)
            {
                if (GameLogic.Instance != null && WebSocketInstance.Instance.State == WebSocketInstance.WS_STATE.connected)
                {
                    float x = GameLogic.Instance.player.GetTransform().position.x;
                    float z = GameLogic.Instance.player.GetTransform().position.z;
                    float distance = (GameLogic.Instance.player.GetTransform().position - GameLogic.Instance.player.lastBombingPostion).sqrMagnitude;
                    Instance.SendRequest(Command.Type.Property, x, z, distance);
                    yield return new WaitForSeconds(m_interval);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each call starts a new loop and overwrites the stored handle, so only the latest loop
        /// can be stopped through StopUpdateGameProperty.
        /// </summary>
        public void StartUpdateGameProperty()
        {
            m_updatePropertyCoroutine = StartCoroutine(UpdateGameProperty());
        }

        /// <summary>
        /// Does nothing when no handle is stored, and clearing the handle makes a second call do
        /// nothing.
        /// </summary>
        public void StopUpdateGameProperty()
        {
            if (m_updatePropertyCoroutine != null)
            {
                StopCoroutine(m_updatePropertyCoroutine);
                m_updatePropertyCoroutine = null;
            }
        }

        #endregion

        /// <summary>
        /// Builds the purchase request as JSON from saved user data and device info and hands it to
        /// IAPMono, with OnIAPResultEventHandler as the callback. It then opens the public overlay,
        /// and the callback decides when that overlay closes.
        /// </summary>
        public void StartBuyIap(string productId, string price)
        {
            JsonData jd = new JsonData();

            jd["pf"] = SyrolorIAP.GetPlatform();
            jd["userId"] = DataCenter.Save().uid;
            jd["userName"] = DataCenter.Save().userName;
            jd["deviceId"] = SystemInfo.deviceName;
            jd["appId"] = "YOUR_APP_ID";
            jd["productId"] = productId;
            jd["price"] = price;
            jd["osVersion"] = SystemInfo.operatingSystem;
            jd["isTest"] = "1";
            jd["region"] = Application.systemLanguage.ToString();
            jd["readytobuy_exts"] = string.Empty;
            jd["verify_exts"] = string.Empty;

            IAPMono.Instance.StartIAP(jd, OnIAPResultEventHandler);
            
            UIGamePublicControl.Instance.ConcentOpen();
        }



        /// <summary>
        /// After a verified receipt, the order id from extraData is sent as verifyIAP and the
        /// overlay stays open here. IsBuying changes nothing, and any other status closes the
        /// overlay.
        /// </summary>
        private void OnIAPResultEventHandler(IAPMono.IAPStatus iapStatus, string extraData)
        {
            if (iapStatus == IAPMono.IAPStatus.ReceiptVerifySuccess)
            {
                Debug.Log("ReceiptVerifySuccess: verifyIAP ");
                JsonData msg = new JsonData();
                msg["orderId"] = extraData;
                WebSocketInstance.Instance.Send("verifyIAP", msg);
            }
            else if (iapStatus != IAPMono.IAPStatus.IsBuying)
            {
                UIGamePublicControl.Instance.ConcentClose();
            }
        }

        /// <summary>
        /// 弹出 “是否重新尝试” 提示框
        /// </summary>
        public void ShowDialog()
        {
            // Only sets a flag; the next Update stops the position loop and shows the dialog.
            m_bShowDialog = true;
        }

        public void DisableConnection()
        {
            // Only sets a flag; the next Update calls ConcentClose.
            m_bDisableConnnetion = true;
        }

        #region monobehaviour

        private void OnApplicationQuit()
        {

            doQuit();

        }

        private void OnApplicationPause()
        {
        }

        /// <summary>
        /// Runs on each focus change. If the socket isn't connected and no game exists (GameLogic
        /// is null), it clears lobby players and loads the UIGameLogin scene, and the scene-name
        /// check keeps it from reloading that scene when it is already active.
        /// </summary>
        void OnApplicationFocus()
        {

            if (WebSocketInstance.Instance.State != WebSocketInstance.WS_STATE.connected)
            {
                if (GameLogic.Instance == null)
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "UIGameLogin")
                    {
                        DataCenter.State().RemoveAllLobbyPlayer();
                        UnityEngine.SceneManagement.SceneManager.LoadScene("UIGameLogin");
                    }
                }
            }

        }

        private void doQuit()
        {
        }
        #endregion
    }
    #endregion
}
