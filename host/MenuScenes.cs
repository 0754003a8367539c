/*
 * Builds the main menu scene in code and registers the billing object the store reaches. Register
 * makes that object from catalogue, registers it with AndroidJavaClass under a Java class name,
 * and binds BuildUIGame to UIGame. BuildUIGame puts every menu panel on one new canvas, each
 * filled and then shown or hidden by the Set extension. It then adds the latency label and the
 * lost-connection dialog, and finally runs the builders that other classes put in extra. Dialog is
 * public because the online battle scene builds the same dialog.
 */
using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.LoginScenes;

namespace Host
{
    /// <summary>
    /// The main menu scene (UIGame): the main menu, the input-name, skin, gold and rank menus, the latency
    /// label and the lost-connection dialog; and the billing plugin stand-in the store reaches.
    /// </summary>
    public static class MenuScenes
    {
        /// <summary>What other parts of the host add to UIGame (their panels), given the canvas.</summary>
        public static readonly List<Action<Transform>> extra = new List<Action<Transform>>();

        /// <summary>The store's products as the billing service lists them: the game server's catalogue.</summary>
        public static readonly Dictionary<string, double> catalogue = new Dictionary<string, double>
        {
            { "gold_1000", 0.99 }, { "gold_6000", 4.99 }, { "gold_15000", 9.99 },
        };

        /// <summary>
        /// Public and static, so other host code reaches the same object that Register created and
        /// handed to AndroidJavaClass.
        /// </summary>
        public static AndroidIAP billing;

        public static void Register()
        {
            billing = new AndroidIAP(catalogue);
            AndroidJavaClass.Register("com.syrolorgame.iap.AndroidIAP", billing);
            Engine.RegisterScene("UIGame", BuildUIGame);
        }


        static void BuildUIGame()
        {
            // If no UIGamePublicControl instance exists yet, for example when a start goes
            // straight to UIGame without the login scene, the shared notice and connecting panels
            // are built here; otherwise the existing ones are reused.
            if (UIGamePublicControl.Instance == null) PublicPanels();
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;

            // Only the main menu is built open; every other panel leaves open as false and starts
            // hidden.
            Panel<UIMainMenuControl>("Main_Menu", canvas).Set(c =>
            {
                Transform t = c.transform;
                c.playerName = Label("PlayerName", t);
                c.gold = Label("Gold", t);
                c.chicken = Label("Chicken", t);
                c.buttonSkin = EventButton("ButtonSkin", t, "Skins");
                c.buttonRank = EventButton("ButtonRank", t, "Ranking");
                c.buttonDaily = EventButton("ButtonDaily", t, "Daily award");
                c.buttonWallet = EventButton("ButtonWallet", t, "Wallet");
                c.buttonShop = EventButton("ButtonShop", t, "Shop");
                c.buttonPlay = EventButton("ButtonPlay", t, "Play");
            }, true);

            Panel<UIInputNameMenuControl>("InputNameMenu", canvas).Set(c =>
            {
                // The input field sits on an Image and draws its text through the Text child set
                // as textComponent.
                c.nameInput = UI("NameInput", c.transform, typeof(Image)).AddComponent<InputField>();
                c.nameInput.textComponent = Label("Text", c.nameInput.transform);
                c.buttonOk = EventButton("ButtonOk", c.transform, "OK");
            });

            Panel<UIChangeSkinMenuControl>("ChangeSkin_Menu", canvas).Set(c =>
            {
                Transform t = c.transform;
                c.list = UI("List", t).transform;
                Text line = Label("Item", c.list);
                c.itemTemplate = line.gameObject;
                Add<UISkinItem>(c.itemTemplate, item => item.text = line);
                EventButton("Buy", c.itemTemplate.transform, "Buy");
                EventButton("Use", c.itemTemplate.transform, "Use");
                // The row template is finished (text, UISkinItem, Buy and Use buttons) before it
                // is deactivated, so it stays out of view.
                c.itemTemplate.SetActive(false);
                c.gold = Label("Gold", t);
                c.chicken = Label("Chicken", t);
                c.buttonBack = EventButton("ButtonBack", t, "Back");
                c.skinGet = UI("SkinGet", t);
                c.skinGetText = Label("Text", c.skinGet.transform);
                c.buttonSkinGetOk = EventButton("ButtonOk", c.skinGet.transform, "OK");
                // The skin-get popup starts deactivated after its text and OK button are set.
                c.skinGet.SetActive(false);
            });

            Panel<IapGetGoldMenuControl>("Iap_GetGoldMenu", canvas).Set(c =>
            {
                c.numText = Label("Num", c.transform);
                c.iapMark = Label("Purchased", c.transform, "Purchased").gameObject;
                c.buttonOk = EventButton("ButtonOk", c.transform, "OK");
            });

            Panel<UIRankMenuControl>("Rank_Menu", canvas).Set(c =>
            {
                Transform t = c.transform;
                c.list = UI("List", t).transform;
                c.itemTemplate = Label("Item", c.list).gameObject;
                c.itemTemplate.SetActive(false);
                c.myRank = Label("MyRank", t);
                c.myScore = Label("MyScore", t);
                c.myStats = Label("MyStats", t);
                c.buttonBack = EventButton("ButtonBack", t, "Back");
            });

            // ShowLatency is internal to the game: added by name, as the editor does.
            GameObject latency = Label("ShowLatency", canvas).gameObject;
            latency.AddComponent(typeof(UIPanelControl).Assembly.GetType("TALTATOR.ShowLatency"));

            Dialog(canvas);

            // Other classes' builders run last, in the order they were added to extra, and see
            // every panel made above. OnlineScenes adds its lobby and then its robots.
            foreach (Action<Transform> build in extra) build(canvas);
        }

        /// <summary>The lost-connection dialog (UIDialog): the main menu's, and the online battle scene's.</summary>
        public static void Dialog(Transform canvas)
        {
            GameObject dialog = UI("UIDialog", canvas);
            var localText = Label("Text", dialog.transform).gameObject.AddComponent<LocalizationControl>();
            localText.key = "ui_dialog_0001";
            GameObject button = UI("ButtonOk", dialog.transform, typeof(Image));
            var localButton = Label("Text", button.transform).gameObject.AddComponent<LocalizationControl>();
            localButton.key = "ui_common_0001";
            var dialogManager = dialog.AddComponent<TALTATOR.UIDialogManager>();
            // The dialog manager's text and button localizers are set by field name through
            // BattleScenes.Set.
            BattleScenes.Set(dialogManager, "m_localTextCtr", localText);
            BattleScenes.Set(dialogManager, "m_localBtnCtr", localButton);
            button.AddComponent<Button>().onClick.AddListener(dialogManager.DoButton);
        }

        /// <summary>Fills the panel's fields; open panels show (alpha 1), the others start hidden.</summary>
        static void Set<T>(this T control, Action<T> fill, bool open = false) where T : UIPanelControl
        {
            fill(control);
            CanvasGroup group = control.GetComponent<CanvasGroup>();
            // A hidden panel keeps its GameObject active but is transparent, is not interactable
            // and lets raycasts through. The fill runs first, so the fields are set whichever
            // state is chosen.
            group.alpha = open ? 1 : 0;
            group.interactable = open;
            group.blocksRaycasts = open;
        }
    }
}
