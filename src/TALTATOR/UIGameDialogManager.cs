/*
 * Shows a timed speech bubble above one player. Awake collects the normal, yell and lovely child
 * frames, keys them by frame type and hides them. SetDialogEnable checks the configured dialog
 * data for a type, counts the use, picks a random item and shows that item's frame with its text.
 * While a dialog is on, Update keeps the bubble on the player's dialog point on screen and closes
 * everything after three seconds through SetDialogDisable. The Player property must be set before
 * any dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TALTATOR
{
    public class UIGameDialogManager : MonoBehaviour
    {
        private Dictionary<Defined.DialogFrameType, UIGameDialog> dialogs;

        /// <summary>
        /// How many times each dialog type has been shown by this manager, compared against the
        /// configured times limit.
        /// </summary>
        private Dictionary<Defined.DialogType, int> times;

        private Dictionary<Defined.DialogType, int> contentIndex;

        private Player m_player;

        private GameObject m_gameObject;

        private Transform m_transform;

        private RectTransform m_rectTransform;

        /// <summary>
        /// Seconds since the current dialog appeared. Update resets it to zero when the dialog
        /// closes.
        /// </summary>
        private float m_timer;

        /// <summary>
        /// True while a dialog is on screen, and it blocks any new dialog until the current one
        /// closes.
        /// </summary>
        private bool m_enable;

        private void Awake()
        {
            m_gameObject = this.gameObject;
            m_transform = this.transform;
            m_rectTransform = this.gameObject.GetComponent<RectTransform>();

            dialogs = new Dictionary<Defined.DialogFrameType, UIGameDialog>();
            dialogs.Clear();

            times = new Dictionary<Defined.DialogType, int>();
            contentIndex = new Dictionary<Defined.DialogType, int>();

            GameObject go = this.transform.Find("normal").gameObject;
            var dialog = go.GetComponent<UIGameDialog>();
            dialog.GameObject = go;
            dialogs.Add(Defined.DialogFrameType.Normal, dialog);
            go.SetActive(false);

            go = this.transform.Find("yell").gameObject;
            dialog = go.GetComponent<UIGameDialog>();
            dialog.GameObject = go;
            dialogs.Add(Defined.DialogFrameType.Yesll, dialog);
            go.SetActive(false);

            go = this.transform.Find("lovely").gameObject;
            dialog = go.GetComponent<UIGameDialog>();
            dialog.GameObject = go;
            dialogs.Add(Defined.DialogFrameType.Lovely, go.GetComponent<UIGameDialog>());
            go.SetActive(false);
        }
        
        // Update is called once per frame
        private void Update()
        {
            if (m_enable)
            {
                m_timer += Time.deltaTime;
                if (m_timer >= 3.0f)
                {
                    m_timer = 0;
                    SetDialogDisable();
                }
                else
                {
                    // While the player can't be seen, the bubble is moved far off screen to x
                    // -9999 instead of being hidden, and the three-second timer keeps running.
                    if (this.Player.isVisible)
                    {
                        Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(this.Player.dialogPoint.position);
                        m_rectTransform.position = pos;
                    }
                    else
                    {
                        m_rectTransform.position = new Vector3(-9999, 0, 0);
                    }
                }
            }
            
        }

        public GameObject GameObject
        {
            get
            {
                return m_gameObject;
            }
        }

        public Transform Transform
        {
            get
            {
                return m_transform;
            }
        }

        public Player Player
        {
            set
            {
                m_player = value;
            }

            get
            {
                return m_player;
            }
        }

        /// <summary>
        /// Returns false in four cases: a dialog is already showing, the type has no config, a
        /// positive times limit has been reached (with a limit of 2, after two shows), or a skin
        /// list is given and the player's avatar type is not in it. A times value of zero or less,
        /// or an empty skin list, means that check imposes no limit.
        /// </summary>
        public bool CheckCondition(Defined.DialogType type)
        {
            if (m_enable)
            {
                return false;
            }
            else
            {
                DataConf.DialogData data = DataCenter.Conf().GetDialogData((int)type);
                if (data != null)
                {
                    if (data.times > 0 && times.ContainsKey(type) && times[type] >= data.times)
                    {
                        return false;
                    }

                    if (data.skins.Count > 0 && !(data.skins.Contains((int)Player.avatarType)))
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public void SetDialogEnable(Defined.DialogType type)
        {
            if (!CheckCondition(type))
            {
                return;
            }

            DataConf.DialogData data = DataCenter.Conf().GetDialogData((int)type);
            if (data == null)
            {
                return;
            }
            
            // The manager's own object is activated first, because SetDialogDisable turns off both
            // it and the frames.
            this.GameObject.SetActive(true);

            if (!times.ContainsKey(type))
            {
                times.Add(type, 0);
            }
            times[type]++;

            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Count-1 can be chosen. The items list must not be empty.
            int random = Random.Range(0, data.items.Count);
            UIGameDialog dlg = dialogs[data.items[random].frameType];
            string content = data.items[random].content;

            dlg.GameObject.SetActive(true);
            dlg.Display(content);

            m_enable = true;
        }

        /// <summary>
        /// Hides every frame, not just the chosen one, and then the manager object itself.
        /// </summary>
        public void SetDialogDisable()
        {
            m_enable = false;

            foreach (var item in dialogs.Values)
            {
                item.GameObject.SetActive(false);
            }

            this.GameObject.SetActive(false);
        }

    }
}
