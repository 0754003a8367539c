using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.LoginScenes;

namespace Host
{
    /// <summary>
    /// The store: its panel in UIGame (Shop_Menu: the catalogue's items with their buy buttons, the rewarded
    /// video's button), and the IAP library's demo scene (DemoStore: a log text and the buttons Buy, CheckState,
    /// CompleteOrder and LoadProduct); the demo's product is in the billing plugin's catalogue.
    /// </summary>
    public static class StoreScenes
    {
        public const string DemoProduct = "com.syrolorgame.armoredwarriors.499cents";

        public static void Register()
        {
            // Once, though the host may be started again in one process (the tests).
            if (!MenuScenes.extra.Contains(BuildShop)) MenuScenes.extra.Add(BuildShop);
            MenuScenes.catalogue[DemoProduct] = 4.99;
            Engine.RegisterScene("DemoStore", BuildDemoStore);
        }

        static void BuildShop(Transform canvas)
        {
            UIShopMenuControl c = Panel<UIShopMenuControl>("Shop_Menu", canvas);
            Transform t = c.transform;
            c.list = UI("List", t).transform;
            c.itemTemplate = UI("Item", c.list);
            Add<UIShopItem>(c.itemTemplate, item =>
            {
                item.text = Label("Text", c.itemTemplate.transform);
                item.buttonBuy = EventButton("Buy", c.itemTemplate.transform, "Buy");
            });
            c.itemTemplate.SetActive(false);
            c.buttonAd = EventButton("ButtonAd", t, "Watch a video");
            c.adText = Label("AdGold", t);
            c.buttonBack = EventButton("ButtonBack", t, "Back");
            CanvasGroup group = c.GetComponent<CanvasGroup>();
            group.alpha = 0;
            group.interactable = false;
            group.blocksRaycasts = false;
        }

        static void BuildDemoStore()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            Add<DemoStore>(canvas.gameObject, d =>
            {
                d.logText = Label("Log", canvas);
                d.buy = Button("Buy", canvas, "Buy");
                d.checkState = Button("CheckState", canvas, "Check state");
                d.completeOrder = Button("CompleteOrder", canvas, "Complete order");
                d.loadProduct = Button("LoadProduct", canvas, "Load product");
            });
        }
    }
}
