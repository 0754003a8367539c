using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The developer tools' scene (ShareTest): a canvas with ShareTest's two buttons, and the main camera
    /// with SaveTex (F10 captures, F11 saves) and SetFPS.
    /// </summary>
    public static class ServiceScenes
    {
        public static void Register()
        {
            Engine.RegisterScene("ShareTest", BuildShareTest);
            Commands.extra["account"] = Account;
        }

        /// <summary>
        /// SyrolorAccountManager's calls as a caller of the library makes them, through the sign-in stand-ins
        /// and the account service at TAConfig's server_account_url: `account PLATFORM [ID]` logs in (Init, then
        /// Login), `account bind PLATFORM [ID]` binds that platform to the tid, `account check [TOKEN]` checks
        /// the tid with that token (the login's by default), `account short` asks for the tid's short id. Runs
        /// frames until a callback answers and prints what it gave, after its name (OnLogin, OnBind, OnCheckTID,
        /// OnShortTID).
        /// </summary>
        static string Account(string[] args)
        {
            if (args.Length < 2) return "usage: account guest|facebook|qq|wechat|gamecenter|googleplus|email [ID] | bind PLATFORM [ID] | check [TOKEN] | short";
            SyrolorAccountManager accounts = SyrolorAccountManager.GetInstance();
            string answer = null;
            SyrolorAccountManager.OnInitCallback onInit = data => { };
            SyrolorAccountManager.OnLoginCallback onLogin = json => answer = "OnLogin " + json;
            SyrolorAccountManager.OnBindCallback onBind = json => answer = "OnBind " + json;
            SyrolorAccountManager.OnCheckTIDCallback onCheck = valid => answer = "OnCheckTID " + valid;
            SyrolorAccountManager.OnShortTIDCallback onShort = json => answer = "OnShortTID " + json;
            accounts.OnInit += onInit;
            accounts.OnLogin += onLogin;
            accounts.OnBind += onBind;
            accounts.OnCheckTID += onCheck;
            accounts.OnShortTID += onShort;
            if (args[1] == "bind") accounts.Bind(Platform(args[2]), args.Length > 3 ? args[3] : "");
            else if (args[1] == "check") accounts.CheckTID(accounts.TID, args.Length > 2 ? args[2] : accounts.TOKEN);
            else if (args[1] == "short") accounts.GetShortTID(accounts.TID);
            else
            {
                accounts.Init(Platform(args[1]));
                accounts.Login(Platform(args[1]), args.Length > 2 ? args[2] : "");
            }
            for (int i = 0; i < 100 && answer == null; i++) Engine.RunFrames(1);
            accounts.OnInit -= onInit;
            accounts.OnLogin -= onLogin;
            accounts.OnBind -= onBind;
            accounts.OnCheckTID -= onCheck;
            accounts.OnShortTID -= onShort;
            return answer ?? "no answer";
        }

        static SyrolorAccountManager.PLATFORM Platform(string name)
        {
            return (SyrolorAccountManager.PLATFORM)System.Enum.Parse(typeof(SyrolorAccountManager.PLATFORM), name, true);
        }

        static void BuildShareTest()
        {
            GameObject cam = Obj("Main Camera", null, typeof(Camera));
            cam.tag = "MainCamera";
            cam.AddComponent<SaveTex>();
            Add<SetFPS>(cam, s => s.FPS = 30);

            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            ShareTest share = canvas.gameObject.AddComponent<ShareTest>();
            Button(nameof(ShareTest.ShareURL), canvas, "Share URL").onClick.AddListener(share.ShareURL);
            Button(nameof(ShareTest.ShareCapture), canvas, "Share Capture").onClick.AddListener(share.ShareCapture);
        }
    }
}
