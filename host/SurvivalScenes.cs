using System;
using System.Linq;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using static Host.BattleScenes;

namespace Host
{
    /// <summary>
    /// The Survival HUD parts the code looks up beyond UISurvivalModeManager's fields: the pickup
    /// buttons (UIControlEvent), the two item slots (UIUseItem with tipsPanel/Tip), the buff icons
    /// (UIBuffIcons: item, itemDebuff), the emoji grid, the in-game settings menu; and the ground
    /// volumes (TriggerEvent) for poison, sand and water.
    /// </summary>
    public static class SurvivalScenes
    {
        public static void Register()
        {
            BattleScenes.extra += (mode, ui) => { if (mode == Defined.GameMode.Survival) BuildSurvival(ui); };
            // `exit PATH`: the pointer leaves the object (as when a drag goes out of a slot).
            Commands.extra["exit"] = a =>
            {
                GameObject go = Commands.Find(a[1]);
                if (go == null || !go.activeInHierarchy) return "no active object " + a[1];
                var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                foreach (var h in go.GetComponents<Component>().OfType<UnityEngine.EventSystems.IPointerExitHandler>()) h.OnPointerExit(data);
                Engine.RunFrames(1);
                return null;
            };
        }

        static void BuildSurvival(Transform ui)
        {
            Transform panel = ui.Find("SurvivalPanel");
            UISurvivalModeManager survival = panel.GetComponent<UISurvivalModeManager>();

            // The ammo text flashes red when the clip runs dry.
            Add<TextColorEffect>(panel.Find("clipText").gameObject, e => { e.m_originalColor = Color.white; e.m_destColor = Color.red; e.m_time = 1; e.m_period = 0.25f; });

            // The pickup prompts: a press takes the weapon or puts the item in slot 1 or 2.
            Pickup(panel, "meleePickup", UIControlEvent.UIEventType.MeleePickup);
            Pickup(panel, "shootPickup", UIControlEvent.UIEventType.ShootPickup);
            Pickup(panel, "iconItemPickup0", UIControlEvent.UIEventType.ItemPickup1);
            Pickup(panel, "iconItemPickup1", UIControlEvent.UIEventType.ItemPickup2);

            // The two item slots, each with its tip panel.
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = panel.Find("itemButton" + i).gameObject;
                GameObject tips = UI("tipsPanel", slot.transform);
                Label("Tip", tips.transform).gameObject.AddComponent<LocalizationControl>();
                UIUseItem use = slot.AddComponent<UIUseItem>();
                Set(use, "tipsPanel", tips);
                Set(use, "index", i);
            }

            BuffIcons(ui);

            // The emoji button and grid: one item per row of Emojis.xml, named by its index.
            Transform emojis = panel.Find("emojiContentObject");
            for (int i = 0; i < DataCenter.Conf().GetEmojisData().Length; i++)
            {
                GameObject item = UI(i.ToString(), emojis, typeof(Image), typeof(AudioSource));
                Add<UIEmojiGridItem>(item, e => e.effectSound = item.AddComponent<EffectAudioBehaviour>());
            }
            Set(emojis.gameObject.AddComponent<UIEmojiGridManager>(), "emojiContentObject", emojis.gameObject);
            Button("EmojiButton", panel, "Emoji").onClick.AddListener(survival.doEmojiBT);

            // The settings menu: music and sound toggles, opened and closed by two buttons.
            GameObject setMenu = panel.Find("setMenu").gameObject;
            Component menu = AddGame(setMenu, "UISetMenuInGame");
            Set(menu, "musicButtonChoice", Choice("Music", setMenu.transform));
            Set(menu, "sfxButtonChoice", Choice("Sound", setMenu.transform));
            Button("SetButton", panel, "Settings").onClick.AddListener(survival.doSetBT);
            Button("SetBack", setMenu.transform, "Back").onClick.AddListener(survival.doSetBackBT);

            // The battle log's line template holds its text in a "text" child; the log scrolls.
            Transform log = ui.Find("GameLog");
            Label("text", log.Find("itemText"));
            Set(log.GetComponents<Component>().First(c => c.GetType().Name == "UIGameLogManager"), "vertivalScrollBar", UI("scrollbar", log, typeof(Scrollbar)).GetComponent<Scrollbar>());

            // The ground volumes, west of the spawn: poison burns, sand slows, water washes.
            Volume("Poison", new Vector3(-6, 0, -10), TriggerEvent.EventType.Hurt, 5, 1);
            Volume("Sand", new Vector3(-12, 0, -10), TriggerEvent.EventType.SlowDown, 0.5f, 0);
            Volume("Water", new Vector3(-18, 0, -10), TriggerEvent.EventType.Decontamination, 0, 0);
        }

        /// <summary>The buff icons (UIBuffIcons): the buff and debuff templates, each with its countdown bar.</summary>
        public static void BuffIcons(Transform ui)
        {
            GameObject icons = UI("BuffIcons", ui);
            foreach (string name in new[] { "item", "itemDebuff" })
            {
                GameObject icon = UI(name, icons.transform, typeof(Image));
                UI("progress", icon.transform, typeof(Slider), typeof(UIBuffIconProgress));
            }
            Add<UIBuffIcons>(icons, b => { b.iconSize = new Vector2(35, 35); b.spacingX = 5; });
        }

        /// <summary>A hero's bound effects: the white light the dummy decoy takes over (an EffectBase).</summary>
        public static void HeroEffects(GameObject hero)
        {
            GameObject light = Obj("LightWhite", Obj("Effects", hero.transform).transform);
            light.AddComponent<EffectControl>();
            light.AddComponent<EffectBase>();
        }

        static void Pickup(Transform panel, string name, UIControlEvent.UIEventType type)
        {
            GameObject go = panel.Find(name).gameObject;
            go.AddComponent<Image>();
            Add<UIControlEvent>(go, c => c.EventType = type);
        }

        static UIButtonChoice Choice(string name, Transform parent)
        {
            GameObject go = UI(name, parent, typeof(UIEventButton));
            return Add<UIButtonChoice>(go, c =>
            {
                c.image1 = UI("on", go.transform, typeof(Image));
                c.text1 = Label("onText", go.transform, "On").gameObject;
                c.image2 = UI("off", go.transform, typeof(Image));
                c.text2 = Label("offText", go.transform, "Off").gameObject;
            });
        }

        static void Volume(string name, Vector3 position, TriggerEvent.EventType type, float value, float interval)
        {
            GameObject go = Obj(name);
            go.layer = GameLayer.Trigger;
            go.transform.position = position;
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = new Vector3(4, 2, 4); b.center = new Vector3(0, 1, 0); });
            Add<TriggerEvent>(go, t => { t.eventType = type; t.value = value; t.interval = interval; });
        }
    }
}
