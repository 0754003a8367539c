/*
 * Builds the login and loading scenes in code and provides panel helpers that other scene builders
 * reuse. Register binds each builder to its scene name. Panel gives a GameObject the CanvasGroup,
 * UIEventPanel and control that a UI-manager panel carries, and EventButton makes a UIEventButton
 * with an optional text child. PublicPanels builds the shared notice and connecting canvas.
 * BuildLogin calls it last, and MenuScenes calls it only when no UIGamePublicControl instance
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The login screen (UIGameLogin) and the loading screen between scenes (GameLoading).</summary>
    public static class LoginScenes
    {
        public static void Register()
        {
            Engine.RegisterScene("UIGameLogin", BuildLogin);
            Engine.RegisterScene("GameLoading", BuildLoading);
        }

        /// <summary>A panel as the UI manager registers it: UIEventPanel, CanvasGroup and its control.</summary>
        public static T Panel<T>(string name, Transform parent) where T : UIPanelControl
        {
            GameObject go = UI(name, parent, typeof(CanvasGroup));
            // panelName is the GameObject's own name, so a panel is found by the name it was built
            // with.
            Add<UIEventPanel>(go, p => p.panelName = name);
            return go.AddComponent<T>();
        }

        /// <summary>A button the game's panels bind through UIEventButton.onButtonClick.</summary>
        public static GameObject EventButton(string name, Transform parent, string label = null)
        {
            GameObject go = UI(name, parent, typeof(Image), typeof(UIEventButton));
            // With a null label, the button gets no text child.
            if (label != null) Label("Text", go.transform, label);
            return go;
        }

        /// <summary>The notice and connecting mask that every screen shares (kept across scenes).</summary>
        public static void PublicPanels()
        {
            GameObject root = UI("UIGamePublic", null, typeof(Canvas));
            GameObject notice = UI("Notice", root.transform);
            GameObject mask = UI("Connecting", root.transform);
            Label("Text", mask.transform, "...");
            Add<UIGamePublicControl>(root, c =>
            {
                c.noticePanel = notice;
                c.noticeTitle = Label("Title", notice.transform);
                c.noticeContent = Label("Content", notice.transform);
                c.noticeButton = EventButton("ButtonOk", notice.transform, "OK");
                c.concentPanel = mask;
            });
            // Both panels are deactivated only after the control's fields point at them, so they
            // start hidden.
            notice.SetActive(false);
            mask.SetActive(false);
        }

static void BuildLogin()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas), typeof(UIGameLoginCanvasInit)).transform;
            Panel<UIPanelControl>("UINetworkError", canvas);
            // Find returns the panel made on the line above, which gets a fixed text child.
            Label("Text", canvas.Find("UINetworkError"), "No network");

            UILoginLoadingControl loading = Panel<UILoginLoadingControl>("UILoading", canvas);
            loading.loadingSlider = UI("Slider", loading.transform).AddComponent<Slider>();
            // Both loading sliders in this file run from 0 to 100.
            loading.loadingSlider.maxValue = 100;
            loading.loadingText = Label("Text", loading.transform);

            // The login panel's name comes from UIMenuState.m_panel_login, so it matches the name
            // that constant holds.
            UILoginMenuControl menu = Panel<UILoginMenuControl>(UIMenuState.m_panel_login, canvas);
            menu.buttonLogin = EventButton("ButtonLogin", menu.transform, "Login");

            UIUpdateControl update = Panel<UIUpdateControl>("UIUpdate", canvas);
            update.buttonUpdate = EventButton("ButtonUpdate", update.transform, "Update");

            Add<VersionSet>(Label("Version", canvas).gameObject, v => v.verKey = "ui_version_0001");
            PublicPanels();
        }

                static void BuildLoading()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            Add<UIGameLoadingControl>(canvas.gameObject, c =>
            {
                c.loadingSlider = UI("Slider", canvas).AddComponent<Slider>();
                c.loadingSlider.maxValue = 100;
                c.loadingText = Label("Text", canvas);
                c.tip = Label("Tip", canvas);
            });
        }
    }
}
