using Spine.Unity;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The squad battle (GameBattle): the scene and the prefabs its squad loads (Game/SquadController
    /// and the indicators under Models/Effects). EditTeam, where its quit button leads, is a bare scene.
    /// </summary>
    public static class SquadScenes
    {
        public static void Register()
        {
            Engine.RegisterScene("GameBattle", BuildBattle);
            Engine.RegisterScene("EditTeam", () => Obj("EditTeam"));
            Engine.RegisterPrefab("Game/SquadController", SquadController);
            Engine.RegisterPrefab("Models/Effects/indicate", Indicate);
            Engine.RegisterPrefab("Models/Effects/IndicateDirection", Indicate);
            Engine.RegisterPrefab("Models/Effects/IndicateAttack", root => root.AddComponent<EffectControl>());
            Engine.RegisterPrefab("Models/Effects/IndicateSquad", root => Obj("model", root.transform, typeof(MeshRenderer)));
        }

        static void BuildBattle()
        {
            Obj("BattleBufferManager", null, typeof(BattleBufferManager));
            GameObject spawn = Obj("PlayerSpawnPoint");
            spawn.tag = "PlayerSpawnPoint";
            spawn.transform.position = new Vector3(-4, 0, 0);

            GameObject camera = Obj("Main Camera");
            Obj("Model", camera.transform, typeof(Camera)).GetComponent<Camera>().orthographic = true;

            GameObject bg = Obj("bg", null, typeof(BackGroundManager));
            Obj("Middle", bg.transform, typeof(BackGround));
            Obj("Far", bg.transform, typeof(BackGround));

            // the spawn points the squad reveals one by one as it walks
            GameObject spawnPoints = Obj("EnemySpawnManager", null, typeof(EnemySpawnManager));
            for (int i = 0; i < 3; i++)
                Add<EnemySpawnWavePoint>(Obj("SpawnPoint" + i, spawnPoints.transform), p => p.triggerDistance = 2);

            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            GameObject skillUI = UI("SkillUI", canvas);
            UI("SkillItem", skillUI.transform);
            GameSkillUIHandle skills = skillUI.AddComponent<GameSkillUIHandle>();

            Add<GameBattle>(Obj("GameBattle"), b => b.gameSkillUI = skills);

            GameUIEvent events = canvas.gameObject.AddComponent<GameUIEvent>();
            events.m_distance = Label("Distance", canvas, "Distance:0m");
            events.m_autoCollectText = EventLabel(Button("AutoCollect", canvas, "auto collect : False"), events.DoClickShowSquadPoint);
            events.m_skillPauseText = EventLabel(Button("AutoSkill", canvas, "auto skill : False"), events.DoClickShowDebugGizmos);
            events.m_autoAtkButtonText = EventLabel(Button("ZAxis", canvas, "Z Axis : False"), events.DoClickAutoAttack);
            Button("Quit", canvas, "Quit").onClick.AddListener(events.DoClickQuit);
        }

        static Text EventLabel(Button button, UnityEngine.Events.UnityAction click)
        {
            button.onClick.AddListener(click);
            return button.transform.Find("Text").GetComponent<Text>();
        }

        /// <summary>The squad's anchor: a small body collider, the input collider of the squad radius, the slot template.</summary>
        static void SquadController(GameObject root)
        {
            root.AddComponent<SphereCollider>();
            Obj("ColliderInput", root.transform, typeof(SphereCollider));
            Obj("point", root.transform);
        }

        /// <summary>A ground marker: its "model" draws the Spine clips that AnimationPlayPhase plays.</summary>
        static void Indicate(GameObject root)
        {
            Obj("model", root.transform, typeof(MeshRenderer), typeof(SkeletonAnimation));
        }
    }
}
