/*
 * Drives the hero, team and scene selection screen before a networked or offline game. Start turns
 * online mode on, resets the hero choice and loads the six hero prefabs. The selection handlers
 * write their choices into NetworkSave and move a highlight onto the pressed button. DoEnter then
 * builds the host's lobby player from the chosen hero's data and starts a host on the chosen
 * scene. NetworkSave.Instance must exist before Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TALTATOR {
public class NetworkSelectHeroEvents : MonoBehaviour {

    public GameObject selectItem;
    GameObject[] palyerPrefabs;

    public GameObject selectGroupItem;
    public GameObject selectSceneItem;

	// Use this for initialization
	void Start () {
        TALTATOR.Util.s_offlineMode = false;
        NetworkSave.Instance.selectHeroIndex = 0;

        //get data
        palyerPrefabs = new GameObject[6];
        // Exactly six heroes are loaded, so a selected hero index must be from 0 to 5.
        for (int i = 0; i < 6; i++) {
            DataConf.Conf_RoleData roleData = TALTATOR.DataCenter.Conf().GetConfHeroData(i);
            GameObject playerPrefab = Resources.Load<GameObject>("Models/Heroes/" + roleData.modelFileName);
            palyerPrefabs[i] = playerPrefab;
        }

    }

    public void DoSelectHero(GameObject source) {
        // The button's name is parsed as the hero index, so hero buttons must be named with digits
        // matching the prefab array.
        NetworkSave.Instance.selectHeroIndex = int.Parse(source.name);
        selectItem.transform.position = source.transform.position;
    }

    public void DoSelectGroupRed(GameObject source) {
        selectGroupItem.transform.position = source.transform.position;
        NetworkSave.Instance.selectGroup = 0;
    }

    public void DoSelectGroupBlue(GameObject source) {
        selectGroupItem.transform.position = source.transform.position;
        NetworkSave.Instance.selectGroup = 1;
    }

    public void DoEnter() {
        // A LAN room has no lobby server: the host's own player joins it with the chosen hero and team.
        DataConf.Conf_RoleData roleData = TALTATOR.DataCenter.Conf().GetConfHeroData(NetworkSave.Instance.selectHeroIndex);
        LobbyPlayerData playerData = new LobbyPlayerData();
        playerData.uid = TALTATOR.DataCenter.Save().GetUUID();
        playerData.userName = roleData.name;
        playerData.selectHeroIndex = NetworkSave.Instance.selectHeroIndex;
        playerData.hp = playerData.hpMax = roleData.hp;
        playerData.defMax = (int)roleData.defMax;
        // A group of 0 maps to Team1 and any other value to Team2. A group that was never chosen
        // keeps the int default of 0.
        playerData.groupType = NetworkSave.Instance.selectGroup == 0 ? Defined.GroupType.Team1 : Defined.GroupType.Team2;
        TALTATOR.DataCenter.State().AddLobbyPlayer(playerData);
        // The network manager spawns the selected hero's prefab as the player in the chosen online
        // scene.
        OMH2NetworkManager.Instance.playerPrefab = palyerPrefabs[NetworkSave.Instance.selectHeroIndex];
        OMH2NetworkManager.Instance.onlineScene = NetworkSave.Instance.selecetSceneName;
        OMH2NetworkManager.Instance.StartHost();
    }

    public void DoOfflineMode()
    {
        // The offline flag switches the skills to changing hp and mana directly, then the scene
        // stored in the game state is loaded.
        TALTATOR.Util.s_offlineMode = true;
       SceneManager.LoadScene(TALTATOR.DataCenter.State().currentSceneName);
    }

    public void DoSelectTestScene(GameObject source) {
        // The scene name is taken from the button's name.
        NetworkSave.Instance.selecetSceneName = source.name;
        selectSceneItem.transform.position = source.transform.position;
    }

    public void btBack()
    {
        SceneManager.LoadScene("SelectMode");
    }
}

}
