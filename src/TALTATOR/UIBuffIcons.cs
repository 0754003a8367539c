/*
 * Shows one icon per buff type in a row. Hidden "item" and "itemDebuff" children serve as
 * templates: AddBuffIcon clones the matching one and binds its progress bar, and RemoveBuffIcon
 * destroys an icon and repacks the rest. The static Instance is whichever object ran Awake last.
 * Start must run before AddBuffIcon, because it finds the templates and the row's starting
 * position.
 */
using System.Collections.Generic;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    public class UIBuffIcons : MonoBehaviour
    {
        private static UIBuffIcons s_instace;

        public Vector2 iconSize;
        public float spacingX;

        private Dictionary<Defined.BuffType, GameObject> m_buffIcons;
        private GameObject m_prefab;
        private GameObject m_prefabDebuff;
        private Transform m_transform;
        /// <summary>
        /// Count of icons shown; it picks the slot for the next new icon.
        /// </summary>
        private int m_count;
        private Vector2 m_originalPos;

        #region Mono Fucntion

        private void Awake()
        {
            s_instace = this;
            m_transform = transform;
            m_buffIcons = new Dictionary<Defined.BuffType, GameObject>();
        }

        private void Start()
        {
            m_count = 0;
            m_prefab = m_transform.Find("item").gameObject;
            m_prefabDebuff = m_transform.Find("itemDebuff").gameObject;
            RectTransform rect = m_prefab.GetComponent<RectTransform>();
            // The normal template's position is used as the first slot for debuff icons too.
            m_originalPos = rect.anchoredPosition;
            m_prefab.SetActive(false);
            m_prefabDebuff.SetActive(false);
        }

        #endregion

        #region Public Function

        public static UIBuffIcons Instance
        {
            get { return s_instace; }
        }

        public void AddBuffIcon(Buff buff, Sprite icon)
        {
            // An existing type only gets its sprite replaced; its progress bar stays bound to the
            // Buff it was created with.
            if (m_buffIcons.ContainsKey(buff.type))
            {
                Image img = m_buffIcons[buff.type].GetComponent<Image>();
                img.sprite = icon;
            }
            else
            {
                GameObject go = null;
                if (buff.isDebuff)
                {
                    go = GameObject.Instantiate<GameObject>(m_prefabDebuff);
                }
                else
                {
                    go = GameObject.Instantiate<GameObject>(m_prefab);
                }

                go.transform.SetParent(m_transform);
                RectTransform rect = go.GetComponent<RectTransform>();
                // With spacingX 5, the third icon (m_count 2) sits at m_originalPos.x + 80.
                rect.anchoredPosition = new Vector2(m_originalPos.x + m_count*(35 + spacingX), m_originalPos.y);
                Image img = go.GetComponent<Image>();
                img.sprite = icon;
                // Passing true includes inactive children, so a hidden progress object is still
                // found.
                UIBuffIconProgress progressBar = go.GetComponentInChildren<UIBuffIconProgress>(true);
                progressBar.Buff = buff;
                go.SetActive(true);
                m_buffIcons.Add(buff.type, go);
                m_count++;
            }
        }

        public void RemoveBuffIcon(Defined.BuffType type)
        {
            if (m_buffIcons.ContainsKey(type))
            {
                GameObject.Destroy(m_buffIcons[type]);
                m_buffIcons.Remove(type);
                // Repacks the icons from slot 0 in the dictionary's enumeration order, stepping by
                // iconSize.x + spacingX.
                UpdateIcons();
                m_count--;
            }
        }

        private void UpdateIcons()
        {
            int i = 0;
            foreach (GameObject go in m_buffIcons.Values)
            {
                RectTransform rect = go.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(m_originalPos.x + i*(iconSize.x + spacingX), m_originalPos.y);
                i++;
            }
        }

        #endregion
    }
}
