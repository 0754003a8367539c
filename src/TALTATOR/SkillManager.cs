/*
 * Creates a root object named Skill that holds a pool of three fire-rain objects and one iceberg,
 * and launches those skills on request. ReleaseFireRain fills the shared curHitInfo and staggers
 * the three fire rains 0.2 s apart, each aimed at a random target. ReleaseIceberg shows the
 * iceberg and, one second later, halves the speed of enemy targets. Colliders read curHitInfo
 * through Instance.
 */
using UnityEngine;
using System.Collections;

namespace TALTATOR
{
    public class SkillManager : MonoBehaviour
    {
        private static SkillManager m_instance;
        /// <summary>
        /// Filled once in CreateFireRainBuffer and reused on every release.
        /// </summary>
        FireRain[] m_arrFireRain;

        Transform m_skillRoot;
        Iceberg m_iceberg;

        public HitInfo curHitInfo;

        void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }

            Initialization();
        }

        public static SkillManager Instance
        {
            get
            {
                return m_instance;
            }
        }
                
        public void Initialization()
        {
            m_skillRoot = new GameObject().transform;
            m_skillRoot.name = "Skill";
            curHitInfo = new HitInfo();

            CreateFireRainBuffer();
            CreateIcebergBuffer();
        }

        int m_fireRainIndex = 0;
        public void ReleaseFireRain()
        {
            // The index restarts at 0, so each release reuses the same pooled objects, starting
            // from the first.
            m_fireRainIndex = 0;
            curHitInfo.damage = 200;
            curHitInfo.repelDistance = 2;
            curHitInfo.source = null;

            StartCoroutine(DoFireRain());
        }

        IEnumerator DoFireRain()
        {
            OMH2ActiveObject[] targets;

            while (m_fireRainIndex < m_arrFireRain.Length)
            {
                // The object is activated before SetFireRain because that call starts a coroutine
                // on the fire rain.
                m_arrFireRain[m_fireRainIndex].gameObject.SetActive(true);
                targets = GameBattle.Instance.GetTargetList(OMH2ActiveObject.Clique.Player);
                if (targets.Length > 0)
                {
                    var randomIndex = Random.Range(0, targets.Length);
                    m_arrFireRain[m_fireRainIndex].SetFireRain(targets[randomIndex].GetTransform().position);
                }
                else
                {
                    // With no targets, the drops land ahead of the front player at its x plus 5, 7
                    // and 9 for indices 0, 1 and 2, at its y.
                    m_arrFireRain[m_fireRainIndex].SetFireRain(new Vector3(GameBattle.Instance.theFrontPlayer.GetTransform().position.x + 3 + 2 * (m_fireRainIndex + 1), GameBattle.Instance.theFrontPlayer.GetTransform().position.y, 0));
                }
                m_fireRainIndex++;
                yield return new WaitForSeconds(0.2f);
            }
        }

        void CreateFireRainBuffer()
        {
            // The size of this pool sets how many drops one release produces.
            m_arrFireRain = new FireRain[3];
            FireRain fireRain = null;
            GameObject gameObj = null;
            int length = m_arrFireRain.Length;
            for (int i = 0; i < length; i++)
            {
                gameObj = GameObject.Instantiate(Resources.Load("Skill/FireRain") as GameObject);
                gameObj.transform.SetParent(m_skillRoot);
                fireRain = gameObj.GetComponent<FireRain>();
                gameObj.SetActive(false);
                m_arrFireRain[i] = fireRain;
            }
        }

        public void ReleaseIceberg()
        {
            m_fireRainIndex = 0;
            curHitInfo.damage = 200;
            curHitInfo.repelDistance = 2;
            curHitInfo.source = null;

            m_iceberg.gameObject.SetActive(true);
            m_iceberg.SetIceberg();
            // DoIceberg runs one second after the effect appears.
            Invoke("DoIceberg",1);
        }

        void CreateIcebergBuffer()
        {
            GameObject gameObj = GameObject.Instantiate(Resources.Load("Skill/Iceberg") as GameObject);
            gameObj.transform.SetParent(m_skillRoot);
            m_iceberg = gameObj.GetComponent<Iceberg>();
            gameObj.SetActive(false);
        }

        void DoIceberg()
        {
            OMH2ActiveObject[] targets = GameBattle.Instance.GetTargetList(OMH2ActiveObject.Clique.Player);
            int length = targets.Length;
            for (int i = 0; i < length; i++)
            {
                // Only enemies are slowed. Because speed is set from OriginalMoveSpeed, repeated
                // casts leave them at half speed, not a quarter.
                if (targets[i].objectType == Defined.OBJECT_TYPE.OBJECT_TYPE_ENEMY)
                {
                    Enemy target2 = (Enemy)targets[i];
                    target2.MoveSpeed = target2.OriginalMoveSpeed / 2f;
                }
            }
        }
    }
}
