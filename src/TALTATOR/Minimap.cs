/*
 * Draws a minimap of the battle scene for the Survival and Freedom modes. World x and z are scaled
 * by ratioX and ratioY into the anchored positions of marker objects cloned from hidden templates.
 * MinimapIndicate keeps a character's marker at the character's position each frame and removes it
 * when the character's OnDestroyEvent fires; item markers are placed once. Setters resize the
 * safe-zone and bombing-area rectangles. FaceIndicate turns a transform toward a character's
 * facing.
 */
using UnityEngine;

namespace TALTATOR
{
    class Minimap:MonoBehaviour
    {
        /// <summary>
        /// Set by the first Minimap to wake in a supported mode. It stays null if the minimap
        /// disabled itself, and MinimapIndicate reads the ratios through it.
        /// </summary>
        static Minimap s_instance;
        GameObject m_selfObj;
        GameObject m_allianObj;
        GameObject m_enemyObj;
        GameObject m_itemObj;
        GameObject m_healPointObj;
        GameObject m_itemExObj;
        RectTransform m_safeArea;
        RectTransform m_nextSafeArea;
        RectTransform m_bombingArea;

        /// <summary>
        /// width and height are the map's UI size, and sceneWidth and sceneHeight are the world
        /// size it covers; Awake derives the ratios from them.
        /// </summary>
        public float width = 200;
        public float height = 200;
        public float sceneWidth = 200;
        public float sceneHeight = 200;
        [HideInInspector]
        public float ratioX = 1;
        [HideInInspector]
        public float ratioY = 1;

        void Awake()
        {
            // In any other game mode the minimap deactivates itself and returns before registering
            // Instance or finding its children.
            if (DataCenter.State().customConfig.gameMode != Defined.GameMode.Survival &&
               DataCenter.State().customConfig.gameMode != Defined.GameMode.Freedom)
            {
                gameObject.SetActive(false);
                return;
            }

            if (s_instance == null)
            {
                s_instance = this;
            }
            // For example, width 200 over sceneWidth 400 gives ratioX 0.5, so a world x of 100
            // lands at map x 50.
            ratioX = width / sceneWidth;
            ratioY = height / sceneHeight;

            // These children act as templates: they are hidden below, and the Create methods show
            // clones of them.
            m_selfObj =     transform.Find("self").gameObject;
            m_allianObj =   transform.Find("allian").gameObject;
            m_enemyObj =    transform.Find("enemy").gameObject;
            m_itemObj =     transform.Find("items/item").gameObject;
            m_healPointObj =transform.Find("items/healPoint").gameObject;
            m_itemExObj =   transform.Find("items/itemEx").gameObject;

            m_selfObj.SetActive(false);
            m_allianObj.SetActive(false);
            m_enemyObj.SetActive(false);
            m_itemObj.SetActive(false);
            m_healPointObj.SetActive(false);
            m_itemExObj.SetActive(false);

            var safeArea = transform.Find("safeArea").gameObject;
            m_safeArea = safeArea.GetComponent<RectTransform>();

            var nextSafeArea = transform.Find("safeAreaNext").gameObject;
            m_nextSafeArea = nextSafeArea.GetComponent<RectTransform>();

            var bombingArea = transform.Find("bombingArea").gameObject;
            m_bombingArea = bombingArea.GetComponent<RectTransform>();
            bombingArea.SetActive(false);
        }

        public static Minimap Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// Picks a template by role, clones it under this object and attaches a MinimapIndicate
        /// that follows the target.
        /// </summary>
        public void CreateIndicate(Character target)
        {
            GameObject indicateObj = null;
            // In Survival every character other than the local player is shown as an enemy; in
            // other modes characters that share the local player's groupType are shown as allies.
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival)
            {
                if (target.isLocalPlayer)
                {
                    indicateObj = GameObject.Instantiate(m_selfObj);
                    indicateObj.name = "self";
                }
                else
                {
                    indicateObj = GameObject.Instantiate(m_enemyObj);
                    indicateObj.name = "enemy";
                }
            }
            else
            {
                if (target.isLocalPlayer)
                {
                    indicateObj = GameObject.Instantiate(m_selfObj);
                    indicateObj.name = "self";
                }
                else
                {
                    if(GameLogic.Instance.player != null && target.groupType == GameLogic.Instance.player.groupType)
                    {
                        indicateObj = GameObject.Instantiate(m_allianObj);
                        indicateObj.name = "allian";
                    }
                    else
                    {
                        indicateObj = GameObject.Instantiate(m_enemyObj);
                        indicateObj.name = "enemy";
                    }
                    
                }
            }
            
            indicateObj.transform.SetParent(this.transform);
            indicateObj.SetActive(true);
            MinimapIndicate mmIndicate = indicateObj.AddComponent<MinimapIndicate>();
            mmIndicate.target = target;

            // MinimapIndicate.OnDestroy removes this handler again, so the marker and the event do
            // not outlive each other.
            target.OnDestroyEvent+= mmIndicate.OnObjectDestroyed;
        }

        public void CreateItemIndicate(GameItem item)
        {
            GameObject indicateObj = null;
            if (item.type == Defined.ItemType.HealPoint)
            {
                indicateObj = GameObject.Instantiate(m_healPointObj);
            }
            else if (item.type >= Defined.ItemType.NewbieItem &&
                item.type <= Defined.ItemType.Skill_Attack)
            {
                // Item types from NewbieItem through Skill_Attack, in their declared enum order,
                // use the itemEx marker.
                indicateObj = GameObject.Instantiate(m_itemExObj);
            }
            else
            {
                indicateObj = GameObject.Instantiate(m_itemObj);
            }
            indicateObj.name = item.name;
            // Item markers go under the items container next to their templates, not directly
            // under the minimap.
            indicateObj.transform.SetParent(m_itemObj.transform.parent);
            indicateObj.SetActive(true);
            MinimapIndicate mmIndicate = indicateObj.AddComponent<MinimapIndicate>();
            // The marker is placed only once. No target is set, so its Update disables the
            // component and the marker stays where it was put.
            mmIndicate.SetPosition(item.GetTransform.position);
            item.minimapIndicate = mmIndicate;
        }

        /// <summary>
        /// Dummy markers are plain clones with no MinimapIndicate, so their position is set once
        /// here and never updated.
        /// </summary>
        public void CreateDummyIndicate(PlayerDummy target)
        {
            GameObject indicateObj = null;
            {
                indicateObj = GameObject.Instantiate(m_enemyObj);
                indicateObj.name = "enemy";
            }

            indicateObj.transform.SetParent(this.transform);
            indicateObj.SetActive(true);
            var rt = indicateObj.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(target.GetTransform().position.x * Minimap.Instance.ratioX,
                target.GetTransform().position.z * Minimap.Instance.ratioY);
            target.minimapIndicate = indicateObj;
            // The lambda captures indicateObj and destroys it when the dummy is destroyed, unless
            // it is already gone.
            target.OnDestroyEvent += () =>
            {
                if (indicateObj) GameObject.DestroyImmediate(indicateObj);
            };
        }

        /// <summary>
        /// range and nextRange are radii, so each rectangle side is twice the radius; range 50 with
        /// ratio 0.5 gives 50 UI units.
        /// </summary>
        public void SetSafeArea(float range, Vector3 center, float nextRange, Vector3 nextCenter)
        {
            float size = range * 2;
            m_safeArea.sizeDelta = new Vector2(size * ratioX, size * ratioY);
            m_safeArea.localPosition = new Vector3(center.x * ratioX, center.z * ratioY);
            size = nextRange * 2;
            m_nextSafeArea.sizeDelta = new Vector2(size * ratioX, size * ratioY);
            m_nextSafeArea.localPosition = new Vector3(nextCenter.x * ratioX, nextCenter.z * ratioY);
        }

        /// <summary>
        /// Unlike SetSafeArea, the center is already 2D and its y is used directly. The area stays
        /// shown until DisableBombingArea is called.
        /// </summary>
        public void SetBombingArea(Vector2 center, float range)
        {
            float size = range * 2;
            m_bombingArea.sizeDelta = new Vector2(size * ratioX, size * ratioY);
            m_bombingArea.localPosition = new Vector3(center.x * ratioX, center.y * ratioY);
            m_bombingArea.gameObject.SetActive(true);
        }

        public void DisableBombingArea()
        {
            m_bombingArea.gameObject.SetActive(false);
        }
    }

    public class MinimapIndicate : MonoBehaviour
    {
        public Character target;

        GameObject m_gameObject;
        RectTransform m_rectTransform;
        public bool isActiveObj = true;

        void Awake()
        {
            m_gameObject = gameObject;
            m_rectTransform = gameObject.GetComponent<RectTransform>();
            
        }

        void Update()
        {
            if (target != null)
            {
                // A hidden or dead target's marker is parked off the map at (-999, -999) instead
                // of being deactivated, so it comes back once the target is visible and alive
                // again.
                if (target.visableOnMinimap && target.Alive())
                {
                    m_rectTransform.anchoredPosition = new Vector2(target.GetTransform().position.x * Minimap.Instance.ratioX,
                        target.GetTransform().position.z * Minimap.Instance.ratioY);
                }
                else
                {
                    m_rectTransform.anchoredPosition = new Vector2(-999, -999);
                }
            }
            else
            {
                // With no target, as for item markers, the component turns itself off and the
                // marker keeps its last position.
                this.enabled = false;
            }
            
        }

        public GameObject GetGameObject()
        {
            return m_gameObject;
        }

        public void SetPosition(Vector3 position)
        {
            m_rectTransform.anchoredPosition = new Vector2(position.x * Minimap.Instance.ratioX,
                        position.z * Minimap.Instance.ratioY);
        }

        void OnDestroy()
        {
            if (target != null)
            {
                target.OnDestroyEvent -= OnObjectDestroyed;
            }
        }

        public void OnObjectDestroyed()
        {
            // Destroyed immediately, so the marker disappears in the same frame as the target's
            // destroy event.
            if (gameObject) GameObject.DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Points its transform along a character's FaceDirection every frame; the write-only Character
    /// property must be set before the first Update.
    /// </summary>
    class FaceIndicate:MonoBehaviour
    {
        Character m_character;
        Transform m_transform;

        void Awake()
        {
            m_transform = transform;

        }

        void Update()
        {
            // A zero vector cannot serve as a forward direction, so it is replaced with
            // Vector3.right, and the character's value is updated as well.
            if (m_character.FaceDirection == Vector3.zero)
            {
                m_character.FaceDirection = Vector3.right;
            }
            m_transform.forward =m_character.FaceDirection;
        }

        public Character Character
        {
            set
            {
                m_character = value;
            }
        }
    }
}
