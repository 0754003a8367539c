/*
 * Registers the offline match's scenes and prefab builders with Engine and builds them from code.
 * Register maps each scene name to a builder and sets the layer pairs that never collide. It also
 * maps every prefab path, several read from the XML configs, to a builder that adds components to
 * the object it is handed. BuildBattle first writes the mode's match settings into the shared
 * custom config, then lays out ground, spawns, UI and GameLogic, and last raises the extra event
 * so other host parts can add to the finished scene. Set, Fill and AddGame do the inspector's
 * work: they assign fields by reflection and add game types by name.
 */
using System;
using System.Linq;
using System.Reflection;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The offline match: the hero select screen (TestSelectHero), one battle scene per mode
    /// (Test&lt;Mode&gt;, each setting the match settings as its inspector would) with what GameLogic
    /// looks up, and the prefabs the battle loads by path (heroes, bars, arrows, bullets).
    /// </summary>
    public static class BattleScenes
    {
        /// <summary>
        /// Each name becomes a prefab under Models/Heroes, and the select screen makes one button
        /// per entry, named by its index and labeled with the name, so button "0" selects
        /// MidageMan.
        /// </summary>
        public static readonly string[] Heroes = { "MidageMan", "MidageWoman", "Youngman", "YoungWoman", "Mechanician", "Rogue" };
        /// <summary>
        /// Each name here is also registered as a scene in Register and gets a button on the select
        /// screen, so this list and those registrations must be kept in step.
        /// </summary>
        public static readonly string[] Modes = { "TestSurvival", "TestRandom", "TestOccupy", "TestFlag", "TestFreedom" };

        /// <summary>
        /// Hands each scene and prefab builder to Engine and sets the layer rules; none of the
        /// builders runs here.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("TestSelectHero", BuildSelectHero);
            // The lambda delays the call, so SetConfig writes the config only when this scene is
            // built, with the mode bound to it.
            Engine.RegisterScene("TestSurvival", () => BuildBattle(Defined.GameMode.Survival));
            Engine.RegisterScene("TestRandom", () => BuildBattle(Defined.GameMode.Random));
            Engine.RegisterScene("TestOccupy", () => BuildBattle(Defined.GameMode.Occupy));
            Engine.RegisterScene("TestFlag", () => BuildBattle(Defined.GameMode.Flag));
            Engine.RegisterScene("TestFreedom", () => BuildBattle(Defined.GameMode.Freedom));

            // The project's layer collision matrix: the bullets' layers meet no item or volume, and
            // the fast shots' (dealt when fired, then only seen) meet no hero.
            foreach (int layer in new[] { GameLayer.Prop, GameLayer.Trigger })
            {
                Physics.IgnoreLayerCollision(GameLayer.BulletCollideDummy, layer);
                Physics.IgnoreLayerCollision(GameLayer.BulletCollideReal, layer);
            }
            // Only the dummy bullet layer is kept off the heroes; the real bullet layer still
            // collides with Player and Enemy.
            Physics.IgnoreLayerCollision(GameLayer.BulletCollideDummy, GameLayer.Player);
            Physics.IgnoreLayerCollision(GameLayer.BulletCollideDummy, GameLayer.Enemy);
            foreach (string hero in Heroes)
            {
                // The lambda captures this per-iteration copy, so each prefab builds its own hero
                // by name.
                string name = hero;
                Engine.RegisterPrefab("Models/Heroes/" + name, go => BuildHero(go, name));
            }
            // The facing marker needs only an empty "model" child.
            Engine.RegisterPrefab("Models/Heroes/faceIndicate", go => Obj("model", go.transform));
            Engine.RegisterPrefab("UI/hp_bar_allian", BuildHpBar);
            Engine.RegisterPrefab("UI/hp_bar_enemy", BuildHpBar);
            // The mana bar is a bare Slider; unlike the health bars it gets no heroName label.
            Engine.RegisterPrefab("UI/mp_bar", go => { go.AddComponent<RectTransform>(); go.AddComponent<Slider>(); });
            foreach (string arrow in new[] { "TargetArrowAllian", "TargetArrowEnemy", "TargetArrowAllianFlag", "TargetArrowEnemyFlag" })
            {
                // All four arrow variants share one build: an Image plus the game's TargetArrow
                // type, added by name through AddGame.
                Engine.RegisterPrefab("UI/" + arrow, go => { go.AddComponent<RectTransform>(); go.AddComponent<Image>(); AddGame(go, "TargetArrow"); });
            }
            // Bullets: the heroes' (Models/Objects) and the weapons' (the effects bundle).
            foreach (string bullet in ConfigNames("Bullets", "Bullet", "fileName"))
            {
                // A fileName starting with "dts_" is registered under battle/effects/, any other
                // under Models/Objects/, and both use the same trigger-sphere bullet build.
                Engine.RegisterPrefab((bullet.StartsWith("dts_") ? "battle/effects/" : "Models/Objects/") + bullet, BuildBullet);
            }
            // The skills' effects (an EffectBase; the tornado also hits through its collider),
            // the fireball, and the aiming indicators.
            foreach (string effect in new[] { "Skill/H002_Skill002_dif", "Skill/H003_skill001_03", "Skill/H003_skill002", "Skill/H003_skill003" })
            {
                Engine.RegisterPrefab(effect, go => go.AddComponent<EffectBase>());
            }
            Engine.RegisterPrefab("Skill/H002_Skill003", go =>
            {
                go.AddComponent<EffectBase>();
                // A trigger sphere of radius 1.5 on a kinematic, gravity-free rigidbody reports
                // overlaps while the effect is moved by code rather than by physics.
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 1.5f; });
                Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
                go.AddComponent<HeroSkillAttackCollider>();
            });
            // This skill's projectile uses the plain bullet build rather than an effect.
            Engine.RegisterPrefab("Models/Objects/H002_Skill001_02", BuildBullet);
            foreach (string indicate in new[] { "indicateCover", "indicateCursor", "indicateDirection", "indicateSector", "indicateSector90" })
            {
                // Each aiming indicator is a root with a sprite on its "model" child.
                Engine.RegisterPrefab("UI/" + indicate, go => Obj("model", go.transform).AddComponent<SpriteRenderer>());
            }
            // The art bundle of the items and weapons lying on the ground (a "model" sprite).
            foreach (string item in ConfigNames("Items", "Item", "fileName"))
            {
                string name = item;
                // Items and the weapons below share the battle/items path and BuildItem; the
                // captured name picks the sprite and the item_box case.
                Engine.RegisterPrefab("battle/items/" + name, go => BuildItem(go, name));
            }
            foreach (string weapon in ConfigNames("Weapons", "Weapon", "sourceFileName"))
            {
                string name = weapon;
                Engine.RegisterPrefab("battle/items/" + name, go => BuildItem(go, name));
            }
            // The weapons' shot sounds, each with its clip.
            foreach (string sound in ConfigNames("Weapons", "Weapon", "fireSound").Distinct())
            {
                // Distinct keeps one registration per sound even when several weapons share it.
                string name = sound;
                // The clip is a new AudioClip that carries only the sound's name.
                Engine.RegisterPrefab("SoundEvent/" + name, go => { go.AddComponent<AudioSource>(); Add<TAudioEffectRandom>(go, a => a.clips = new[] { new AudioClip { name = name } }); });
            }
            foreach (string flag in new[] { "FlagBlue", "FlagRed" })
            {
                // The flag's root turns toward the camera through GameObject2DLookAtCamera, while
                // its sprite sits on the "model" child.
                Engine.RegisterPrefab("Models/Objects/" + flag, go => { Obj("model", go.transform).AddComponent<SpriteRenderer>(); go.AddComponent<GameObject2DLookAtCamera>(); });
            }
        }

        /// <summary>Sets a field by name, private ones too: the inspector's part.</summary>
        public static void Set(object target, string field, object value)
        {
            // Starts at the runtime type and climbs BaseType, because GetField with NonPublic does
            // not return private fields declared on a base class; the loop stops at the first type
            // that declares the name.
            Type t = target.GetType();
            FieldInfo f = null;
            for (; t != null && f == null; t = t.BaseType)
            {
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // A misspelled or renamed field throws MissingFieldException naming the runtime type
            // instead of being skipped.
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }

        /// <summary>
        /// Fills each inspector field of a HUD component that is still empty (objects, transforms,
        /// texts, images, sliders and arrays of them) with a child named after the field.
        /// </summary>
        public static void Fill(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only fields the inspector would show count: public ones or those marked
                // SerializeField, minus any marked HideInInspector.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                if (f.FieldType.IsArray)
                {
                    Type e = f.FieldType.GetElementType();
                    if (f.GetValue(c) != null || !IsFillable(e)) continue;
                    // Arrays get exactly two elements, children named after the field plus the
                    // index: a null Text[] labels becomes children labels0 and labels1, each with
                    // a Text. An array already assigned, even an empty one, is left alone.
                    Array a = Array.CreateInstance(e, 2);
                    for (int i = 0; i < 2; i++) a.SetValue(Child(c.transform, f.Name + i, e), i);
                    f.SetValue(c, a);
                }
                else if (IsFillable(f.FieldType) && IsNull(f.GetValue(c)))
                {
                    // IsNull also treats a destroyed Unity object as empty, so such a field is
                    // refilled, while a field already set, as setMenu is before Fill in
                    // BuildBattle, is kept.
                    f.SetValue(c, Child(c.transform, f.Name, f.FieldType));
                }
            }
        }

        /// <summary>Adds a game component by its type name (some are internal to the game).</summary>
        public static Component AddGame(GameObject go, string typeName)
        {
            // Resolves the type in GameLogic's assembly under the TALTATOR namespace; with
            // throwOnError true, a wrong name throws instead of adding nothing.
            return go.AddComponent(typeof(GameLogic).Assembly.GetType("TALTATOR." + typeName, true));
        }

        /// <summary>
        /// Unity objects overload ==, so a destroyed object compares equal to null even though the
        /// reference itself is not null.
        /// </summary>
        static bool IsNull(object o) { return o == null || (o is UnityEngine.Object u && u == null); }

        /// <summary>
        /// The types Child can produce; Fill leaves fields of any other type, and arrays of them,
        /// untouched.
        /// </summary>
        static bool IsFillable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(Text)
                || t == typeof(Image) || t == typeof(Slider) || t == typeof(Button) || t == typeof(CanvasGroup);
        }

        static object Child(Transform parent, string name, Type type)
        {
            GameObject go = UI(name, parent);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            // Every child is a fresh UI object. GameObject and the two transform types return the
            // object or its transform, and any other type reuses or adds that component, so a
            // Button child gets a Button without an Image.
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        // ---------------------------------------------------------------- hero select

        static void BuildSelectHero()
        {
            Obj("NetworkSave", null, typeof(NetworkSave));
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            // The three templates are empty UI children assigned straight to the events
            // component's fields.
            NetworkSelectHeroEvents events = canvas.gameObject.AddComponent<NetworkSelectHeroEvents>();
            events.selectItem = UI("selectItem", canvas);
            events.selectGroupItem = UI("selectGroupItem", canvas);
            events.selectSceneItem = UI("selectSceneItem", canvas);

            Transform heroes = UI("Heroes", canvas).transform;
            for (int i = 0; i < Heroes.Length; i++)
            {
                // The listener passes the button's own object, and b is declared inside the loop,
                // so each listener keeps its own button.
                Button b = Button(i.ToString(), heroes, Heroes[i]);
                b.onClick.AddListener(() => events.DoSelectHero(b.gameObject));
            }
            Transform teams = UI("Teams", canvas).transform;
            // The team buttons are named Red and Blue, and each calls its own handler with its
            // object.
            Button red = Button("Red", teams, "Red");
            red.onClick.AddListener(() => events.DoSelectGroupRed(red.gameObject));
            Button blue = Button("Blue", teams, "Blue");
            blue.onClick.AddListener(() => events.DoSelectGroupBlue(blue.gameObject));
            Transform scenes = UI("Scenes", canvas).transform;
            foreach (string scene in Modes)
            {
                // Mode buttons are named after the scene itself, so DoSelectTestScene receives an
                // object whose name is one of Modes.
                Button b = Button(scene, scenes, scene);
                b.onClick.AddListener(() => events.DoSelectTestScene(b.gameObject));
            }
            // Offline and Back are bound to methods directly, with no object argument.
            Button("Offline", canvas, "Offline").onClick.AddListener(events.DoOfflineMode);
            Button("Back", canvas, "Back").onClick.AddListener(events.btBack);
            // Optional hook: when selectHero is unset, nothing more is added to the canvas.
            LanScenes.selectHero?.Invoke(canvas);
        }

        // ---------------------------------------------------------------- battle

        /// <summary>The match settings the mode's scene starts with.</summary>
        static void SetConfig(Defined.GameMode mode)
        {
            // Mutates the customConfig object that DataCenter.State() returns instead of creating
            // a new one; BuildBattle calls this before building anything.
            CustomConfig config = DataCenter.State().customConfig;
            config.gameMode = mode;
            config.gameTime = 10;
            config.pickUpTime = 2f;
            config.flagBackTime = 2f;
            // Only Flag mode requires the flag to be in base.
            config.needFlagInBase = mode == Defined.GameMode.Flag;
        }

        /// <summary>What other parts of the host add to a battle scene (mode, the UI canvas), after its own objects.</summary>
        public static event Action<Defined.GameMode, Transform> extra;

        public static void BuildBattle(Defined.GameMode mode)
        {
            SetConfig(mode);

            // The ground: a wide box on the terrain layer (Scene) whose top is y = 0 up to the ledge at
            // x = 10, and the lower ground past it (top at y = -2).
            GameObject ground = Obj("Ground");
            ground.layer = GameLayer.Scene;
            // Size 210 centred at x = -95 spans x from -200 to 10, and height 2 centred at y = -1
            // spans y from -2 to 0, which puts the top at 0.
            Add<BoxCollider>(ground, b => { b.size = new Vector3(210, 2, 400); b.center = new Vector3(-95, -1, 0); });
            GameObject lower = Obj("LowerGround");
            lower.layer = GameLayer.Scene;
            // Size 190 centred at x = 105 spans x from 10 to 200, meeting the upper box at the
            // ledge; centred at y = -3, its top is at -2.
            Add<BoxCollider>(lower, b => { b.size = new Vector3(190, 2, 400); b.center = new Vector3(105, -3, 0); });

            // A grass patch south of the spawns.
            GameObject grass = Obj("Grass");
            grass.AddComponent<GrassTriggerManager>();
            GameObject patch = Obj("grass1", grass.transform);
            patch.layer = GameLayer.Grass;
            patch.transform.position = new Vector3(-1.5f, 0, -4);
            // With the patch at (-1.5, 0, -4), the trigger covers x from -4.5 to 1.5, y from 0 to
            // 2 and z from -5.5 to -2.5.
            Add<BoxCollider>(patch, b => { b.isTrigger = true; b.size = new Vector3(6, 2, 3); b.center = new Vector3(0, 1, 0); });
            Add<GrassTrigger>(patch, g => g.id = "grass1");

            GameObject pack = Obj("GamePack");
            GameObject cameraWrap = Obj("Main Camera", pack.transform);
            // The wrapper sits 12 up and 10 back; its Model child, tagged MainCamera so that
            // Camera.main finds it, pitches 50 degrees down.
            cameraWrap.transform.position = new Vector3(0, 12, -10);
            GameObject cameraModel = Obj("Model", cameraWrap.transform, typeof(Camera));
            cameraModel.tag = "MainCamera";
            cameraModel.transform.rotation = Quaternion.Euler(50, 0, 0);
            Obj("spreadArea", pack.transform);

            // Survival gets no spawn point objects; the other modes get red at x = -3 and blue at
            // x = 3, and Random adds an ally point 2 units north of red.
            if (mode != Defined.GameMode.Survival)
            {
                Obj("PlayerSpawnPointRed").transform.position = new Vector3(-3, 0, 0);
                Obj("PlayerSpawnPointBlue").transform.position = new Vector3(3, 0, 0);
                if (mode == Defined.GameMode.Random)
                {
                    Obj("PlayerSpawnPointAllian").transform.position = new Vector3(-3, 0, 2);
                }
            }
            if (mode == Defined.GameMode.Flag)
            {
                // The bases sit at x = -10 and x = 10; the blue one is on the ledge where the
                // upper ground ends.
                Obj("RedBasePoint").transform.position = new Vector3(-10, 0, 0);
                Obj("BlueBasePoint").transform.position = new Vector3(10, 0, 0);
                foreach (string area in new[] { "BaseAreaRed", "BaseAreaBlue" })
                {
                    GameObject a = Obj(area);
                    a.transform.position = new Vector3(area == "BaseAreaRed" ? -10 : 10, 0, 0);
                    // The base areas are on the Trigger layer, which Register keeps out of
                    // collisions with both bullet layers; each is a 4-unit trigger cube centred on
                    // its base point.
                    a.layer = GameLayer.Trigger;
                    Add<BoxCollider>(a, b => { b.isTrigger = true; b.size = new Vector3(4, 4, 4); });
                    a.AddComponent<TriggerEvent>();
                }
            }

            Transform ui = UI("UI", null, typeof(Canvas)).transform;
            BattleBufferManager buffers = Obj("BattleBufferManager", null).AddComponent<BattleBufferManager>();
            // The speech bubble each player clones (normal, yell and lovely frames).
            GameObject dialog = UI("DialogTemplate", UI("Dialogs", ui).transform);
            foreach (string frame in new[] { "normal", "yell", "lovely" })
            {
                GameObject f = UI(frame, dialog.transform, typeof(Image));
                // Each frame gets its own localized Text child and its own UIGameDialog, under one
                // UIGameDialogManager on the template.
                Label("Text", f.transform).gameObject.AddComponent<LocalizationControl>();
                f.AddComponent<UIGameDialog>();
            }
            dialog.AddComponent<UIGameDialogManager>();
            buffers.uiGamedialogModel = dialog;
            UI("HpBars", ui, typeof(UIHpBarManager));
            // TargetArrowManager is added by name through AddGame, like the other game types here.
            AddGame(UI("TargetArrows", ui), "TargetArrowManager");
            GameObject minimap = UI("Minimap", ui);
            // A slash builds nested children: "items/item", "items/healPoint" and "items/itemEx"
            // share one items node, which Find returns after the first entry creates it. Every
            // node, including that intermediate one, gets an Image.
            foreach (string child in new[] { "self", "allian", "enemy", "items/item", "items/healPoint", "items/itemEx", "safeArea", "safeAreaNext", "bombingArea" })
            {
                Transform parent = minimap.transform;
                string[] parts = child.Split('/');
                for (int i = 0; i < parts.Length; i++)
                {
                    Transform t = parent.Find(parts[i]);
                    parent = t != null ? t : UI(parts[i], parent, typeof(Image)).transform;
                }
            }
            AddGame(minimap, "Minimap");

            GameObject message = UI("MessageBox", ui);
            Text messageText = Label("Text", message.transform);
            messageText.gameObject.AddComponent<LocalizationControl>();
            // Set fills the component's bg and contentText fields by name, which reaches
            // non-public fields too.
            Component box = AddGame(message, "UIShowMessageBox");
            Set(box, "bg", UI("bg", message.transform).AddComponent<Image>());
            Set(box, "contentText", messageText);
            GameObject log = UI("GameLog", ui);
            Label("itemText", log.transform);
            // The log gets an item line, then a row with left and right texts around an image, all
            // before UIGameLogManager is added.
            GameObject tit = UI("text-img-text", log.transform);
            Label("left", tit.transform);
            Label("right", tit.transform);
            UI("img", tit.transform, typeof(Image));
            AddGame(log, "UIGameLogManager");

            // GameLogic's fields are assigned right after it is added, as the inspector would; the
            // four result panels and the stick layer start hidden.
            GameLogic logic = Obj("GameLogic").AddComponent<GameLogic>();
            logic.shootCancleButton = UI("ShootCancle", ui);
            logic.uiWinPanel = UI("WinPanel", ui);
            logic.uiDefeatPanel = UI("DefeatPanel", ui);
            logic.uiDrawnPanel = UI("DrawnPanel", ui);
            logic.uiSurvivalPanel = UI("SurvivalPanel", ui);
            // This bombingArea is a separate root object, apart from the minimap's bombingArea
            // image.
            logic.bombingArea = Obj("bombingArea");
            logic.uiMinimap = minimap;
            logic.uiEasyTouch = BuildEasyTouch(ui);
            logic.uiWinPanel.SetActive(false);
            logic.uiDefeatPanel.SetActive(false);
            logic.uiDrawnPanel.SetActive(false);
            logic.uiSurvivalPanel.SetActive(false);
            logic.uiEasyTouch.SetActive(false);

            if (mode == Defined.GameMode.Survival)
            {
                // setMenu is set before Fill so that it keeps its CanvasGroup object; Fill then
                // creates children for the manager's remaining empty fields.
                UISurvivalModeManager survival = logic.uiSurvivalPanel.AddComponent<UISurvivalModeManager>();
                Set(survival, "setMenu", UI("setMenu", logic.uiSurvivalPanel.transform, typeof(CanvasGroup)));
                Fill(survival);
            }
            if (mode == Defined.GameMode.Flag)
            {
                // The flag panel exists only in Flag mode, and all its fields come from Fill.
                UIFlagModeManager flag = UI("FlagPanel", ui).AddComponent<UIFlagModeManager>();
                Fill(flag);
            }
            // Raised last, with the UI canvas, so subscribers see the complete scene; with no
            // subscribers, nothing happens.
            extra?.Invoke(mode, ui);
        }

        /// <summary>The three sticks (move, melee, shoot) bound to CharacterInput2Joystick.</summary>
        static GameObject BuildEasyTouch(Transform ui)
        {
            GameObject easyTouch = UI("EasyTouch", ui);
            // Only the melee and shoot sticks are stored on the input component; the move stick
            // reaches it only through its listeners.
            CharacterInput2Joystick input = easyTouch.AddComponent<CharacterInput2Joystick>();
            ETCJoystick move = UI("MoveJoystick", easyTouch.transform).AddComponent<ETCJoystick>();
            ETCJoystick melee = UI("MeleeJoystick", easyTouch.transform).AddComponent<ETCJoystick>();
            ETCJoystick shoot = UI("ShootJoystick", easyTouch.transform).AddComponent<ETCJoystick>();
            Set(input, "meleeJoystick", melee);
            Set(input, "shootJoystick", shoot);
            // The move stick forwards just movement and its end, while melee and shoot each
            // forward touch start, move start, move, move end and touch up to their own handlers.
            move.onMove.AddListener(input.DoJoysticMoveLeft);
            move.onMoveEnd.AddListener(input.DoJoysticMoveEndLeft);
            melee.onTouchStart.AddListener(input.DoJoystickTouchStartMelee);
            melee.onMoveStart.AddListener(input.DoJoysticMoveStartMelee);
            melee.onMove.AddListener(input.DoJoysticMoveMelee);
            melee.onMoveEnd.AddListener(input.DoJoysticMoveEndMelee);
            melee.onTouchUp.AddListener(input.DoJoystickTouchUpMelee);
            shoot.onTouchStart.AddListener(input.DoJoystickTouchStartShoot);
            shoot.onMoveStart.AddListener(input.DoJoysticMoveStartShoot);
            shoot.onMove.AddListener(input.DoJoysticMoveShoot);
            shoot.onMoveEnd.AddListener(input.DoJoysticMoveEndShoot);
            shoot.onTouchUp.AddListener(input.DoJoystickTouchUpShoot);
            return easyTouch;
        }

        // ---------------------------------------------------------------- prefabs

        /// <summary>
        /// A hero: the root's capsule, rigidbody and CharacterMotion; the "model" child with the
        /// hero's skeleton and the points the code looks up; the survival extras (cheat, Emoji, which hides itself).
        /// </summary>
        static void BuildHero(GameObject go, string name)
        {
            // Radius 0.4 and height 1.6 centred at y = 0.8 put the capsule's bottom at the root's
            // origin and its top at 1.6.
            Add<CapsuleCollider>(go, c => { c.radius = 0.4f; c.height = 1.6f; c.center = new Vector3(0, 0.8f, 0); });
            go.AddComponent<Rigidbody>();
            go.AddComponent<CharacterMotion>();
            GameObject model = Obj("model", go.transform);
            var skeleton = model.AddComponent<Spine.Unity.SkeletonAnimation>();
            // The skeleton asset carries only the hero's name.
            skeleton.skeletonDataAsset = new Spine.Unity.SkeletonDataAsset { name = name };
            model.AddComponent<MeshRenderer>();
            Obj("hpBarPoint", model.transform).transform.localPosition = new Vector3(0, 2, 0);
            Obj("healBarPoint", model.transform).transform.localPosition = new Vector3(0, 2.2f, 0);
            Obj("DialogPoint", model.transform).transform.localPosition = new Vector3(0, 2.4f, 0);
            // The fire point is half a unit to the side at mid-body height, and it sits on the
            // root rather than on the model.
            Obj("FirePoint", go.transform).transform.localPosition = new Vector3(0.5f, 0.8f, 0);
            // The reach the melee code measures from (a 2D box).
            Add<BoxCollider2D>(Obj("BoundMelee", go.transform), b => b.size = new Vector2(1f, 1.6f));
            // The edge probes that push a falling hero back from a ledge.
            Obj("leftGroundPoint", go.transform).transform.localPosition = new Vector3(-0.5f, 0.2f, 0);
            Obj("rightGroundPoint", go.transform).transform.localPosition = new Vector3(0.5f, 0.2f, 0);
            Obj("upGroundPoint", go.transform).transform.localPosition = new Vector3(0, 0.2f, 0.5f);
            Obj("downGroundPoint", go.transform).transform.localPosition = new Vector3(0, 0.2f, -0.5f);
            Obj("skillPoint", go.transform).transform.localPosition = new Vector3(0, 0.8f, 0);
            // The dash's hitbox, off until a dash turns it on.
            GameObject dash = Obj("DashCollider", go.transform);
            // The 1.5 by 1.6 by 1.5 trigger box centred at 0.8 covers the body from y = 0 to 1.6.
            Add<BoxCollider>(dash, c => { c.isTrigger = true; c.size = new Vector3(1.5f, 1.6f, 1.5f); c.center = new Vector3(0, 0.8f, 0); });
            dash.AddComponent<HeroSkillAttackCollider>();
            dash.SetActive(false);
            Obj("cheat", go.transform);
            GameObject emoji = Obj("Emoji", go.transform);
            emoji.AddComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = new Spine.Unity.SkeletonDataAsset { name = "emoji" };
            // An emoji shows for 3 s, then hides so the next one can play.
            Add<TimeToDestroyOnEnable>(emoji, t => { t.time = 3f; t.destroy = false; });
            Obj("Look", go.transform).AddComponent<GameObject2DLookAtCamera>();
            // SurvivalScenes adds its effects last, after every child above exists.
            SurvivalScenes.HeroEffects(go);
        }

        /// <summary>
        /// Both health bar prefabs, ally and enemy, use this build: a Slider with a heroName label.
        /// </summary>
        static void BuildHpBar(GameObject go)
        {
            go.AddComponent<RectTransform>();
            go.AddComponent<Slider>();
            Label("heroName", go.transform);
        }

        /// <summary>The given attribute of each row of a config under Resources/Configs.</summary>
        static string[] ConfigNames(string file, string element, string attribute)
        {
            // Rows come back in document order with duplicates kept, and a row lacking the
            // attribute contributes an empty string; a missing file makes Load throw.
            var doc = new System.Xml.XmlDocument();
            doc.Load(System.IO.Path.Combine(Resources.Root, "Configs", file + ".xml"));
            var names = new System.Collections.Generic.List<string>();
            foreach (System.Xml.XmlElement e in doc.GetElementsByTagName(element)) names.Add(e.GetAttribute(attribute));
            return names.ToArray();
        }

        /// <summary>An item or weapon on the ground: a "model" child with its sprite (a box has a skeleton).</summary>
        static void BuildItem(GameObject go, string name)
        {
            GameObject model = Obj("model", go.transform);
            model.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            // item_box also gets a skeleton, a solid 1 by 2 by 1 box spanning y from 0 to 2, and
            // audio. It returns before the layer and trigger steps, so it gets neither the Prop
            // layer nor GameItemTrigger.
            if (name == "item_box")
            {
                model.AddComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = new Spine.Unity.SkeletonDataAsset { name = name };
                Add<BoxCollider>(go, b => { b.size = new Vector3(1, 2, 1); b.center = new Vector3(0, 1, 0); }); go.AddComponent<AudioSource>(); go.AddComponent<EffectAudioBehaviour>();
                return;
            }
            // Walking onto it is seen by its trigger, on the items' layer.
            go.layer = GameLayer.Prop;
            // The trigger reaches 0.8 around the item's origin.
            Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.8f; });
            AddGame(go, "GameItemTrigger");
            // Only the heal point gets a light child.
            if (name == "item_healpoint") Obj("light", go.transform);
        }

        /// <summary>A hero's bullet: a trigger sphere on a kinematic rigidbody.</summary>
        static void BuildBullet(GameObject go)
        {
            // Radius 0.2 keeps the hit small; kinematic and gravity-free, the bullet moves only
            // when code moves it. The config bullets and the H002_Skill001_02 projectile both use
            // this build.
            Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.2f; });
            Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
            Obj("model", go.transform);
        }
    }
}
