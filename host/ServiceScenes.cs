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
        /// `account PLATFORM [ID]`: SyrolorAccountManager's login as a caller of the library does it (Init, then
        /// Login), through the sign-in stand-ins and the account service at TAConfig's server_account_url;
        /// runs frames until the login callback and prints its JSON (tid and validToken, or the error).
        /// </summary>
        static string Account(string[] args)
        {
            if (args.Length < 2) return "usage: account guest|facebook|qq|wechat|gamecenter|googleplus|email [ID]";
            var platform = (SyrolorAccountManager.PLATFORM)System.Enum.Parse(typeof(SyrolorAccountManager.PLATFORM), args[1], true);
            SyrolorAccountManager accounts = SyrolorAccountManager.GetInstance();
            string login = null;
            SyrolorAccountManager.OnInitCallback onInit = data => { };
            SyrolorAccountManager.OnLoginCallback onLogin = json => login = json;
            accounts.OnInit += onInit;
            accounts.OnLogin += onLogin;
            accounts.Init(platform);
            accounts.Login(platform, args.Length > 2 ? args[2] : "");
            for (int i = 0; i < 100 && login == null; i++) Engine.RunFrames(1);
            accounts.OnInit -= onInit;
            accounts.OnLogin -= onLogin;
            return login ?? "no answer";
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
