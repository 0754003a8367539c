/*
 * Handles the in-match menu buttons. Outside Survival mode, DoBack either loads the TestSelectHero
 * scene when offline, or, when online, saves the current hero index and switches GameLogic to hero
 * selection, provided no enemy is within 15 units of the player and the player carries neither
 * flag. DoContinue returns to the game only if that saved index still matches the selection.
 * DoChangeServerHeroIndex cycles the hero used for the network player prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TALTATOR
{
    public class OfflineUIEvents : MonoBehaviour
    {
        public Text severHeroText;
        int m_serverHeroIndex = 0;
        /// <summary>
        /// Written only by DoBack's online branch. Its starting value of 0 means that, with no
        /// prior save, DoContinue proceeds only when selectHeroIndex is 0.
        /// </summary>
        int m_saveSelctHeroIndex = 0;
        int m_maxServerHeroCount = 4;

        /// <summary>
        /// 返回
        /// </summary>
        public void DoBack()
        {
            // 生存挑战不能回退选择英雄界面
            if (DataCenter.State().customConfig.gameMode == Defined.GameMode.Survival) {
                return;
            }

            if (Util.s_offlineMode) {

                SceneManager.LoadScene("TestSelectHero");

            } else {
                int enemyCount = 0;
                OMH2ActiveObject[] enemyArray = GameLogic.Instance.player.GetEnemiesInRange(GameLogic.Instance.player.GetTransform().position, 15);
                if (enemyArray != null) {

                    enemyCount = enemyArray.Length;
                }

                bool isCanChangeHero = true;
                if(enemyCount>0 
                    || GameLogic.Instance.flagBlueOnPlayerId == GameLogic.Instance.player.uid
                        || GameLogic.Instance.flagRedOnPlayerId == GameLogic.Instance.player.uid) {

                    isCanChangeHero = false;
                }

                if (isCanChangeHero) {

                    m_saveSelctHeroIndex = DataCenter.State().selectHeroIndex;
                    GameLogic.Instance.NextState = GameLogic.State.SelectHero;

                }

            }

        }

        /// <summary>
        /// 继续
        /// </summary>
        public void DoContinue()
        {
            if (m_saveSelctHeroIndex != DataCenter.State().selectHeroIndex) {

                return;
            }
            GameLogic.Instance.NextState = GameLogic.State.Game;
        }

        // 改换Server英雄
        public void DoChangeServerHeroIndex()
        {
            m_serverHeroIndex += 1;
            // Wraps after the last index: with a max of 4, pressing at 3 yields 4, which resets to
            // 0.
            if(m_serverHeroIndex >= m_maxServerHeroCount) {
                m_serverHeroIndex = 0;
            }

            severHeroText.text = m_serverHeroIndex.ToString();
            // spawnPrefabs needs at least m_maxServerHeroCount entries for every index this can
            // reach.
            OMH2NetworkManager.Instance.playerPrefab           = OMH2NetworkManager.Instance.spawnPrefabs[m_serverHeroIndex];
            NetworkSave.Instance.selectHeroIndex               = m_serverHeroIndex;
        }
    }
}
