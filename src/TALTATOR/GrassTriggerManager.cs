/*
 * Keeps, for each grass trigger id, the list of players currently inside it. GrassTrigger feeds it
 * with enter and exit calls through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
    public class GrassTriggerManager : MonoBehaviour
    {
        private static GrassTriggerManager m_instance = null;

        /// <summary>
        /// The key is a trigger id; a player appears at most once per list because AddPlayer checks
        /// Contains first.
        /// </summary>
        private Dictionary<string, List<Player>> m_players;

        private void Awake()
        {
            // The first instance to wake becomes Instance; later instances are not registered but
            // are left in place.
            if (m_instance == null)
            {
                m_instance = this;
            }
            
        }

        void Start()
        {
            // The dictionary is created in Start, so AddPlayer and RemovePlayer depend on Start
            // having run first.
            m_players = new Dictionary<string, List<Player>>();
        }

        public static GrassTriggerManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        public void AddPlayer(string triggerID, Player p)
        {
            if (m_players.ContainsKey(triggerID))
            {
                if (!m_players[triggerID].Contains(p))
                {
                    m_players[triggerID].Add(p);
                }
            }
            else
            {
                List<Player> list = new List<Player>();
                list.Add(p);
                m_players.Add(triggerID, list);
            }
        }

        public void RemovePlayer(string triggerID, Player p)
        {
            if (m_players.ContainsKey(triggerID) && m_players[triggerID].Contains(p))
            {
                // A list that becomes empty stays in the dictionary under its id.
                m_players[triggerID].Remove(p);
            }
        }
    }
}
