using System;
using TALTATOR;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Host.Build;
using static Host.BattleScenes;

namespace Host
{
    /// <summary>
    /// The LAN game (UNet, host in this process): the network manager with its HUD and the enter
    /// button on the hero select screen; in TestOccupy the synced game data, the occupy zone with its
    /// HUD, the props and the client list.
    /// </summary>
    public static class LanScenes
    {
        /// <summary>What the hero select screen adds after its own objects (its canvas).</summary>
        public static Action<Transform> selectHero;

        public static void Register()
        {
            selectHero = BuildSelectHero;
            BattleScenes.extra += BuildOccupy;
            Engine.RegisterPrefab("Models/Props/Prop", go => go.AddComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = new Spine.Unity.SkeletonDataAsset { name = "Prop" });
        }

        /// <summary>The manager (kept across the scene load once the host starts) and the enter button.</summary>
        static void BuildSelectHero(Transform canvas)
        {
            GameObject network = Obj("NetworkManager");
            OMH2NetworkManager manager = network.AddComponent<OMH2NetworkManager>();
            foreach (string hero in Heroes) manager.spawnPrefabs.Add(Resources.Load<GameObject>("Models/Heroes/" + hero));
            manager.playerPrefab = manager.spawnPrefabs[0];
            network.AddComponent<OMH2NetworkManagerHUD>();
            Button("Enter", canvas, "Enter").onClick.AddListener(canvas.GetComponent<NetworkSelectHeroEvents>().DoEnter);
        }

        static void BuildOccupy(Defined.GameMode mode, Transform ui)
        {
            if (mode != Defined.GameMode.Occupy) return;

            // The zone between the spawns: its sprite (tinted by the owner) and its trigger volume, which is
            // switched off offline.
            GameObject zone = Obj("OccupyPoint");
            Component controller = AddGame(zone, "OccupyPointController");
            GameObject panel = UI("OccupyPanel", ui);
            Set(controller, "uiOccupyPanel", panel);
            Set(controller, "textTeam1", Label("textTeam1", panel.transform, "0"));
            Set(controller, "textTeam2", Label("textTeam2", panel.transform, "0"));
            Set(controller, "scrollbar", UI("scrollbar", panel.transform).AddComponent<Scrollbar>());
            Text overTime = Label("overTime", panel.transform, "OverTime");
            overTime.gameObject.SetActive(false);
            Set(controller, "overTime", overTime);
            zone.AddComponent<SpriteRenderer>();
            GameObject area = Obj("area", zone.transform);
            area.layer = GameLayer.Trigger;
            Add<BoxCollider>(area, b => { b.isTrigger = true; b.size = new Vector3(4, 4, 4); b.center = new Vector3(0, 2, 0); });
            OccupyPoint point = area.AddComponent<OccupyPoint>();
            zone.transform.position = new Vector3(0, 0, 6);

            GameObject sync = Obj("SyncGameData");
            sync.AddComponent<NetworkIdentity>();
            sync.AddComponent<SyncGameData>().occupyPoint = point;

            // The props along the zone, one of each kind.
            GameObject props = Obj("Props");
            props.AddComponent<PropManager>();
            for (int i = 0; i < 5; i++)
            {
                GameObject p = Obj("Prop" + i, props.transform);
                p.layer = GameLayer.Prop;
                p.transform.position = new Vector3(-4 + i * 2, 0, -8);
                Add<SphereCollider>(p, c => { c.isTrigger = true; c.radius = 0.6f; });
                p.AddComponent<Prop>().type = (Defined.PropType)i;
            }

            // The in-match menu's (FlagScenes') server-hero button: the hero the host spawns next.
            Transform menu = ui.Find("OfflineMenu");
            OfflineUIEvents events = menu.GetComponent<OfflineUIEvents>();
            events.severHeroText = Label("severHeroText", menu, "0");
            Button("ServerHero", menu, "Server hero").onClick.AddListener(events.DoChangeServerHeroIndex);

            GameObject clients = UI("NetworkEnter", ui);
            clients.AddComponent<NetworkEnter>().textConnectList = Label("textConnectList", clients.transform);
        }
    }
}
