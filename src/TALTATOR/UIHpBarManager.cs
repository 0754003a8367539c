/*
 * Creates health and mana bars that follow objects on screen. Each bar is an ally or enemy prefab
 * loaded from Resources and parented under this object with unit scale and no rotation.
 * CreateHpBar and CreateMpBar record their bars by the bound object's GameObject instance id,
 * which SetHpBarVisable and SetMpBarVisable look up. CreateHpBarOnLine stores an ally and an enemy
 * bar on the character itself and shows the ally one. CreateHpBarForDummy builds a fixed-value
 * pair that is placed once. The first instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIHpBarManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the bound object's GameObject instance id. Dictionary.Add throws if a bar for
        /// the same object is already recorded.
        /// </summary>
        Dictionary<int, GameObject> m_hpBarMap;
        Dictionary<int, GameObject> m_mpBarMap;
        void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }
            m_hpBarMap = new Dictionary<int, GameObject>();
            m_mpBarMap = new Dictionary<int, GameObject>();
        }
        public static UIHpBarManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Subscribing OnObjectDestroyed ties the bar's lifetime to the character, and UIHpBar
        /// unsubscribes again in its OnDestroy.
        /// </summary>
        public void CreateHpBar(Character bindPlayer, bool isAllian)
        {
            GameObject hpBar = null;

            if (isAllian)
            {
                hpBar = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_allian"));
            }
            else
            {
                hpBar = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_enemy"));
            }

            // The component is added when the prefab does not already carry it.
            UIHpBar comHpBar = hpBar.GetComponent<UIHpBar>();

            if (comHpBar == null)
            {
                comHpBar = hpBar.AddComponent<UIHpBar>();
            }
            comHpBar.bindObject = bindPlayer;
            comHpBar.heroName = bindPlayer.name;
            bindPlayer.OnDestroyEvent += comHpBar.OnObjectDestroyed;

            hpBar.transform.SetParent(this.transform);
            hpBar.transform.localScale = Vector3.one;
            hpBar.transform.localRotation = Quaternion.identity;

            m_hpBarMap.Add(bindPlayer.GetGameObject().GetInstanceID(), hpBar);
        }

        /// <summary>
        /// Bars made here live only in the character's fields and are not entered in m_hpBarMap, so
        /// SetHpBarVisable can't find them. hpBar starts as the ally bar, and the enemy bar starts
        /// hidden.
        /// </summary>
        public void CreateHpBarOnLine(Character bindPlayer)
        {
            GameObject hpBarAllian = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_allian"));
            GameObject hpBarEnemy = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_enemy"));

            UIHpBar comHpBar = hpBarAllian.GetComponent<UIHpBar>();
            if (comHpBar == null)
            {
                comHpBar = hpBarAllian.AddComponent<UIHpBar>();
            }
            comHpBar.bindObject = bindPlayer;
            comHpBar.heroName = bindPlayer.name;

            bindPlayer.hpBarAllian = hpBarAllian;

            hpBarAllian.transform.SetParent(this.transform);
            hpBarAllian.transform.localScale = Vector3.one;
            hpBarAllian.transform.localRotation = Quaternion.identity;

            comHpBar = hpBarEnemy.GetComponent<UIHpBar>();
            if (comHpBar == null)
            {
                comHpBar = hpBarEnemy.AddComponent<UIHpBar>();
            }
            comHpBar.bindObject = bindPlayer;
            comHpBar.heroName = bindPlayer.name;

            bindPlayer.hpBarEnemy = hpBarEnemy;
            hpBarEnemy.transform.SetParent(this.transform);
            hpBarEnemy.transform.localScale = Vector3.one;
            hpBarEnemy.transform.localRotation = Quaternion.identity;

            bindPlayer.hpBar = bindPlayer.hpBarAllian;
            hpBarEnemy.SetActive(false);
        }

        /// <summary>
        /// The mana bar is stored both on the character and in m_mpBarMap.
        /// </summary>
        public void CreateMpBar(Character bindPlayer)
        {
            GameObject mpBar = GameObject.Instantiate(Resources.Load<GameObject>("UI/mp_bar"));
            UIMpBar com = mpBar.GetComponent<UIMpBar>();
            if (com == null)
            {
                com = mpBar.AddComponent<UIMpBar>();
            }

            com.bindPlayer = bindPlayer;

            bindPlayer.OnDestroyEvent += com.OnPlayerObjectDestroyed;

            mpBar.transform.SetParent(this.transform);
            mpBar.transform.localScale = Vector3.one;
            mpBar.transform.localRotation = Quaternion.identity;
            bindPlayer.mpBar = mpBar;
            m_mpBarMap.Add(bindPlayer.GetGameObject().GetInstanceID(), mpBar);
        }

        /// <summary>
        /// A Character argument binds to the Character overload as the more specific match, and
        /// both overloads do the same work.
        /// </summary>
        public void CreateHpBar(OMH2ActiveObject activeObj, bool isAllian)
        {
            GameObject hpBar = null;

            if (isAllian)
            {
                hpBar = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_allian"));
            }
            else
            {
                hpBar = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_enemy"));
            }

            UIHpBar comHpBar = hpBar.GetComponent<UIHpBar>();

            if (comHpBar == null)
            {
                comHpBar = hpBar.AddComponent<UIHpBar>();
            }
            comHpBar.bindObject = activeObj;
            comHpBar.heroName = activeObj.name;
            activeObj.OnDestroyEvent += comHpBar.OnObjectDestroyed;

            hpBar.transform.SetParent(this.transform);
            hpBar.transform.localScale = Vector3.one;
            hpBar.transform.localRotation = Quaternion.identity;


            m_hpBarMap.Add(activeObj.GetGameObject().GetInstanceID(), hpBar);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when no bar was recorded for the object.
        /// </summary>
        public void SetHpBarVisable(OMH2ActiveObject obj, bool visable)
        {
            m_hpBarMap[obj.GetGameObject().GetInstanceID()].SetActive(visable);
        }

        public void SetMpBarVisable(OMH2ActiveObject obj, bool visable)
        {
            m_mpBarMap[obj.GetGameObject().GetInstanceID()].SetActive(visable);
        }

        /// <summary>
        /// hpValue and shieldValue are written to the sliders once. Each bar is destroyed through a
        /// lambda subscribed to the bound object's destroy event.
        /// </summary>
        public void CreateHpBarForDummy(OMH2ActiveObject bindObject, float hpValue, float shieldValue, bool isAllian)
        {
            GameObject hpBarGO = null;

            if (isAllian)
            {
                hpBarGO = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_allian"));
            }
            else
            {
                hpBarGO = GameObject.Instantiate(Resources.Load<GameObject>("UI/hp_bar_enemy"));
            }
            Slider com1 = hpBarGO.GetComponent<Slider>();
            com1.value = hpValue;
            bindObject.OnDestroyEvent += () => { Destroy(hpBarGO); };
            hpBarGO.transform.SetParent(this.transform);
            hpBarGO.transform.localScale = Vector3.one;
            hpBarGO.transform.localRotation = Quaternion.identity;
            UIDummyHpBar comHpBar = hpBarGO.AddComponent<UIDummyHpBar>();
            comHpBar.bindObject = bindObject;
            comHpBar.heroName = bindObject.name;

            GameObject mpBarGO = GameObject.Instantiate(Resources.Load<GameObject>("UI/mp_bar"));
            Slider com2 = mpBarGO.GetComponent<Slider>();
            com2.value = shieldValue;
            bindObject.OnDestroyEvent += () => { Destroy(mpBarGO); };
            mpBarGO.transform.SetParent(this.transform);
            mpBarGO.transform.localScale = Vector3.one;
            mpBarGO.transform.localRotation = Quaternion.identity;
            UIDummyMpBar comMpBar = mpBarGO.AddComponent<UIDummyMpBar>();
            comMpBar.bindPlayer = bindObject;

            // Positioned once at creation, with the mana bar 5 pixels below the health bar: a
            // health bar at y 400 puts the mana bar at y 395.
            Vector3 pos1 = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindObject.hpBarPoint.position);
            hpBarGO.transform.position = pos1;
            Vector3 pos2 = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindObject.hpBarPoint.position);

            Vector3 pos3 = new Vector3(pos1.x, pos1.y - 5, pos1.z);

            mpBarGO.transform.position = pos3;

        }

        /// <summary>
        /// Set by the first Awake that runs.
        /// </summary>
        private static UIHpBarManager m_instance = null;
    }
}
