/*
 * Keeps a scrolling log of message rows under this object. Start finds two hidden templates, a
 * single-text row and a text-image-text row. Each Set method clones one template, parents the
 * clone here, fills it from localization keys or from plain strings, appends it to m_logs and sets
 * the scrollbar to 0. Update removes the oldest row each time m_showTime seconds build up while
 * rows remain, so rows leave in the order they arrived. The first instance to wake becomes
 * Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
    class UIGameLogManager : MonoBehaviour
    {
        private static UIGameLogManager s_instace = null;

        private GameObject m_text;

        private GameObject m_textImgText;

        private List<GameObject> m_logs;

        /// <summary>
        /// One timer is shared by all rows, so a row leaves m_showTime seconds after the previous
        /// removal, not after its own arrival. For example, three rows added together leave at 10,
        /// 20 and 30 seconds.
        /// </summary>
        private float m_timer;

        [SerializeField]
        private Scrollbar vertivalScrollBar;

        /// <summary>
        /// Seconds between removals of the oldest row.
        /// </summary>
        private float m_showTime = 10;

        void Awake()
        {
            if (s_instace == null)
            {
                s_instace = this;
            }
        }

        // Use this for initialization
        void Start()
        {
            m_text = this.transform.Find("itemText").gameObject;
            // The templates are hidden so only their clones appear. Each clone is activated
            // explicitly after it is set up.
            m_text.SetActive(false);

            m_textImgText = this.transform.Find("text-img-text").gameObject;
            m_textImgText.SetActive(false);

            m_logs = new List<GameObject>();
            m_logs.Clear();

            m_timer = 0;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_logs.Count > 0)
            {
                m_timer += Time.deltaTime;
                if (m_timer >= m_showTime)
                {
                    m_timer = 0;
                    GameObject go = m_logs[0];
                    m_logs.RemoveAt(0);
                    // DestroyImmediate removes the row at once instead of at the end of the frame,
                    // as Destroy would.
                    DestroyImmediate(go);
                }
            }
        }

        public static UIGameLogManager Instance
        {
            get
            {
                return s_instace;
            }
        }

        /// <summary>
        /// Each row gets a new LocalizationControl on its child named text, and that component
        /// receives the key together with args.
        /// </summary>
        public void SetTextWithLcalization(string key, params System.Object[] args)
        {
            GameObject go = GameObject.Instantiate(m_text);

            Transform trans = go.transform;
            trans.SetParent(this.transform);
            trans.localScale = Vector3.one;

            GameObject text = trans.Find("text").gameObject;

            LocalizationControl local = text.AddComponent<LocalizationControl>();

            // The clone starts inactive like its template. Activating it before SetText lets the
            // added component's Awake run first.
            go.SetActive(true);

            local.SetText(key, args);

            m_logs.Add(go);

            // Setting the scrollbar back to 0 after every add moves the view to that end of the
            // list.
            vertivalScrollBar.value = 0;
        }

        public void SetText(string content)
        {
            GameObject go = GameObject.Instantiate(m_text);

            Transform trans = go.transform;
            trans.SetParent(this.transform);
            trans.localScale = Vector3.one;

            GameObject text = trans.Find("text").gameObject;

            go.SetActive(true);

            Text scrText = text.GetComponent<Text>();
            scrText.text = content;

            m_logs.Add(go);

            vertivalScrollBar.value = 0;
        }

        /// <summary>
        /// The keys are always set on the two components, but the string arrays are passed only
        /// when they are non-null and non-empty.
        /// </summary>
        public void SetTextImgTextWithLcalization(string leftKey, string rightKey, string[] leftText, string[] rightText, Sprite sprite)
        {
            GameObject go = GameObject.Instantiate(m_textImgText);

            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;

            GameObject left = go.transform.Find("left").gameObject;
            // Activated before the LocalizationControls are added, so their Awake runs as they are
            // attached.
            go.SetActive(true);

            LocalizationControl leftLocal = left.AddComponent<LocalizationControl>();
            leftLocal.key = leftKey;
            if (leftText != null && leftText.Length > 0)
            {
                leftLocal.SetText(leftText);
            }

            GameObject right = go.transform.Find("right").gameObject;
            LocalizationControl rightLocal = right.AddComponent<LocalizationControl>();
            rightLocal.key = rightKey;
            if (rightText != null && rightText.Length > 0)
            {
                rightLocal.SetText(rightText);
            }
            
            GameObject img = go.transform.Find("img").gameObject;
            Image image = img.GetComponent<Image>();
            image.sprite = sprite;

            m_logs.Add(go);

            vertivalScrollBar.value = 0;
        }

        /// <summary>
        /// Plain-text version of the image row, which writes the strings straight into the Text
        /// components with no localization.
        /// </summary>
        public void SetTextImgText(string leftText, string rightText, Sprite sprite)
        {
            GameObject go = GameObject.Instantiate(m_textImgText);

            
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;

            GameObject left = go.transform.Find("left").gameObject;
            go.SetActive(true);
            Text leftLocal = left.GetComponent<Text>();
            leftLocal.text = leftText;

            GameObject right = go.transform.Find("right").gameObject;
            Text rightLocal = right.GetComponent<Text>();
            rightLocal.text = rightText;
  
            
            GameObject img = go.transform.Find("img").gameObject;
            Image image = img.GetComponent<Image>();
            image.sprite = sprite;

            m_logs.Add(go);

            vertivalScrollBar.value = 0;

        }
    }
}
