/*
 * Reuses a ring of child spawn-point objects, showing one at a time beside the squad. Start fills
 * the array from every child, hides each one and moves the parent to the world origin. SpawnEnemy
 * then places the next point five units along +x from the squad controller, shows it and advances
 * the index. HideSpawnPoint hides the point shown last, and both methods need Start to have run
 * first.
 */
using UnityEngine;

namespace TALTATOR
{
	public class EnemySpawnManager: MonoBehaviour {
        GameObject[] enemySpawnPoints;

        int m_spawnIndex = 0;
        int m_currSpawnIndex = 0;

        /// <summary>
        /// Awake stores the first instance only; later instances leave Instance unchanged.
        /// </summary>
        static EnemySpawnManager m_instance = null;

        void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }

        }

        // Use this for initialization
        void Start() {
            enemySpawnPoints = new GameObject[transform.childCount];
            for (int i = 0, imax = enemySpawnPoints.Length; i < imax; i++) {
                enemySpawnPoints[i] = transform.GetChild(i).gameObject;
                enemySpawnPoints[i].SetActive(false);
            }
            transform.position = Vector3.zero;
        }

        public static EnemySpawnManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        public void SpawnEnemy() {

            m_currSpawnIndex = m_spawnIndex;
            enemySpawnPoints[m_currSpawnIndex].transform.position = GameBattle.Instance.GetSquadController().GetTransform().position + new Vector3(5, 0, 0);
            enemySpawnPoints[m_currSpawnIndex].SetActive(true);

            m_spawnIndex++;
            // With three children, successive calls use points 0, 1, 2 and then 0 again.
            m_spawnIndex = m_spawnIndex % enemySpawnPoints.Length;

        }

        public void HideSpawnPoint() {
            enemySpawnPoints[m_currSpawnIndex].SetActive(false);
        }
	}
}
