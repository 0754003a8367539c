/*
 * Acts as the factory and id-keyed registry for battle pickups. CreateItem builds a Weapon for
 * weapon types, a GameItem for other items, or a Box. It positions and parents the new object,
 * creates a minimap marker for weapons and items, and binds the object's GameItemTrigger back to
 * the item so collisions reach it. Weapons and GameItems are stored for GetItem lookups; boxes are
 * neither stored nor bound. DeleteItem only drops the entry, leaving scene cleanup to
 * GameItem.Dispose.
 */
using TALTATOR;
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    public class GameItemManager
    {
        /// <summary>
        /// Ids are unique keys, because Dictionary.Add throws on a duplicate id.
        /// </summary>
        private Dictionary<int, GameItem> m_items;

        public GameItemManager()
        {
            m_items = new Dictionary<int, GameItem>();
        }

        /// <summary>
        /// Spawns a fixed set of items in offline mode only, all with negative ids, so every marker
        /// except the heal point's is hidden. Vector3.zero - Vector3.left * 4f is (4,0,0) while +
        /// Vector3.left * 4f is (-4,0,0), so the rows spread to both sides of the origin and along
        /// ±Z.
        /// </summary>
        public void CreateTestItems()
        {
            if (!Util.s_offlineMode)
            {
                return;
            }

            CreateItem(Defined.ItemType.Armor, -100, Vector3.zero - Vector3.left * 4f, true);

            CreateItem(Defined.ItemType.Dummy, -400, Vector3.zero - Vector3.left * 10f, true);
            CreateItem(Defined.ItemType.Dummy, -404, Vector3.zero - Vector3.left * 15f, true);

            CreateItem(Defined.ItemType.SpeedShoes, -401, Vector3.zero - Vector3.left * 20f, true);

            CreateItem(Defined.ItemType.Bandage, -402, Vector3.zero - Vector3.left * 30f, true);
            CreateItem(Defined.ItemType.Silencer, -403, Vector3.zero - Vector3.left * 35f, true);
            CreateItem(Defined.ItemType.AutomaticRifle, -200, Vector3.zero + Vector3.left * 4f, true);//步枪
            CreateItem(Defined.ItemType.Sword, -300, Vector3.zero + Vector3.forward * 4f, true);//剑
            CreateItem(Defined.ItemType.Sniper, -500, Vector3.zero + Vector3.left * 10f, true);//狙击枪

            CreateItem(Defined.ItemType.WoodStick, -600, Vector3.zero + Vector3.forward * 10f, true);//木棒
            
            CreateItem(Defined.ItemType.Shotgun, -601, Vector3.zero + Vector3.forward * 20f, true);//散弹枪
            CreateItem(Defined.ItemType.Pistol, -602, Vector3.zero + Vector3.forward * 30f, true);//手枪
            CreateItem(Defined.ItemType.GrenadeLauncher, -604, Vector3.zero + Vector3.forward * 50f, true);//对空炮

            CreateItem(Defined.ItemType.IronStick, -605, Vector3.zero + Vector3.forward * 55f, true);//铁棍
            CreateItem(Defined.ItemType.MicroSubmachineGun, -606, Vector3.zero + Vector3.forward * 60f, true);//冲锋枪
           

            CreateItem(Defined.ItemType.CanJiaoJi, -700, Vector3.zero + Vector3.left * 6f, true);//残缴机
            CreateItem(Defined.ItemType.JinGuBang, -701, Vector3.zero + Vector3.forward * 6f, true);//紧箍棒
            CreateItem(Defined.ItemType.GuangJian, -702, Vector3.zero + Vector3.left * 12f, true);//光剑
            CreateItem(Defined.ItemType.RanSeQiang, -703, Vector3.zero + Vector3.forward * 12f, true);//燃色枪
            CreateItem(Defined.ItemType.MaoQiang, -705, Vector3.zero + Vector3.forward * 24f, true);//矛枪
            CreateItem(Defined.ItemType.GangTieShouTao, -706, Vector3.zero + Vector3.forward * 32f, true);//钢铁手套
            CreateItem(Defined.ItemType.HunDouLuo, -707, Vector3.zero + Vector3.forward * 38f, true);//魂斗罗
            CreateItem(Defined.ItemType.NuNiaoPao, -708, Vector3.zero + Vector3.forward * 44f, true);//怒鸟炮

            CreateItem(Defined.ItemType.Box, -800, Vector3.zero + Vector3.back * 10f, true);
            CreateItem(Defined.ItemType.Box, -801, Vector3.zero + Vector3.back * 20f, true);
            CreateItem(Defined.ItemType.HealPoint, -802, Vector3.zero + Vector3.back * 30f, true);
            
        }

        public void CreateLocalItem()
        {
        }

        /// <summary>
        /// 生成物品
        /// type:类型
        /// id：唯一id
        /// position：位置
        /// isShowOnMinimap：是否在小地图上显示
        /// </summary>
        public void CreateItem(Defined.ItemType type, int id, Vector3 position, bool isShowOnMinimap = true)
        {
            // Uses the same comparison as isWeapon. The weapon configuration is looked up by the
            // type's integer value.
            if (type >= Defined.ItemType.RangedWeaponStart)
            {
                //武器
                DataConf.WeaponData data = DataCenter.Conf().GetWeaponData((int)type);

                Weapon weapon = new Weapon(data, id);
                weapon.type = type;
                weapon.name = data.m_weaponName;

                weapon.GetTransform.position = position;
                // Turns the weapon to the camera's forward direction, then parents it under the
                // shared object root.
                weapon.GetTransform.forward = GameLogic.Instance.GetCamera().transform.forward;
                weapon.GetTransform.SetParent(BattleBufferManager.s_objectRoot.transform);
                Minimap.Instance.CreateItemIndicate(weapon);
                // A negative id or a false flag hides the marker, but the marker is still created.
                if (id < 0 || !isShowOnMinimap)
                {
                    weapon.minimapIndicate.GetGameObject().SetActive(false);
                }


                Sprite icon = FileManager.loadSpriteFromAB("battle/ui/weaponicons", data.m_iconFileName);
                weapon.IconSprite = icon;

                // Add throws ArgumentException for an existing id, and the trigger binding below
                // is then skipped.
                m_items.Add(id, weapon);

                // Binding the trigger is what makes collisions act; until gameItem is set, every
                // GameItemTrigger handler returns at once.
                GameItemTrigger giTrigger = weapon.GetGameObject.GetComponent<GameItemTrigger>();
                giTrigger.gameItem = weapon;
            }
            else
            {
                //其他物品
                DataConf.ItemData data = DataCenter.Conf().GetItemData((int)type);

                // Boxes take a separate path and never become GameItems.
                if (type != Defined.ItemType.Box)
                {
                    GameObject gameObject = GameObject.Instantiate(FileManager.loadBattleItemFroemAB(data.fileName));

                    GameItem ginem = new GameItem(id);
                    // The chained assignment gives the item and its GameObject the same configured
                    // name.
                    ginem.name = gameObject.name = data.name;
                    ginem.type = type;
                    ginem.value = data.value;
                    ginem.duration = data.duration;
                    ginem.weight = data.weight;

                    // Initialize must run before GetTransform is used, because the transform is
                    // only cached there.
                    ginem.Initialize(gameObject);
                    ginem.GetTransform.position = position;

                    ginem.GetTransform.SetParent(BattleBufferManager.s_itemRoot.transform);

                    Minimap.Instance.CreateItemIndicate(ginem);
                    // For a heal point, value is the trigger radius and the light is scaled to the
                    // diameter: value 3 gives radius 3 and a 6 × 1 × 6 light. Its marker stays
                    // visible whatever the id or flag.
                    if (type == Defined.ItemType.HealPoint)
                    {
                        //回复点 比较特殊
                        SphereCollider sphereCollider = gameObject.GetComponent<SphereCollider>();
                        sphereCollider.radius = ginem.value;
                        var light = gameObject.transform.Find("light");
                        light.transform.localScale = new Vector3(ginem.value * 2, 1.0f, ginem.value * 2);

                    }
                    else
                    {
                        if (id < 0 || !isShowOnMinimap)
                        {
                            ginem.minimapIndicate.GetGameObject().SetActive(false);
                        }
                    }

                    m_items.Add(id, ginem);

                    GameItemTrigger giTrigger = ginem.GetGameObject.GetComponent<GameItemTrigger>();
                    giTrigger.gameItem = ginem;
                }
                else
                {
                    // The box is not added to m_items and gets no trigger binding. It is placed on
                    // the Player layer with 1 hp.
                    Box box = new Box();

                    box.Initialize(GameObject.Instantiate(FileManager.loadBattleItemFroemAB(data.fileName)));
                    box.GetTransform().position = position;

                    box.Layer = GameLayer.Player;
                    box.hp = box.hpMax = 1;
                }
            }
        }

        /// <summary>
        /// Returns null for an id that was never added or has been deleted.
        /// </summary>
        public GameItem GetItem(int id)
        {
            if (m_items.ContainsKey(id))
            {
                return m_items[id];
            }

            return null;
        }

        /// <summary>
        /// Removing a missing id does nothing. The item is not disposed here.
        /// </summary>
        public void DeleteItem(int id)
        {
            if (m_items.ContainsKey(id))
            {
                m_items.Remove(id);
            }
        }
    }
}
