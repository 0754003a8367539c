/*
 * Holds the battle skill panel. InitSkillUI clears the selection and hides the "SkillItem" child
 * template, a pointer press only logs this object's instance ID, and GetSelectEnemy turns a screen
 * position into the Enemy under it. The drag and skill-item handlers do nothing.
 */
using TALTATOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALTATOR
{
public class GameSkillUIHandle : MonoBehaviour, IPointerDownHandler, IDragHandler {

 [HideInInspector]
    public int currentSelectIndex;

    public GameObject[] m_points;


    void Start()
    {

    }

    public void InitSkillUI()
    {
        // -1 marks that no skill is selected.
        currentSelectIndex = -1;
        int playerCount = DataCenter.Save().teamData.playerList.Count;

        GameObject model = transform.Find("SkillItem").gameObject;
        model.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("go id : " + gameObject.GetInstanceID());
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void DoPressSkillItem(GameObject gameObject)
    {
    }

    private Enemy GetSelectEnemy(Vector3 inputPosition)
    {
        Enemy selectEnemy = null;
        Ray ray = GameBattle.Instance.GetCamera().ScreenPointToRay(inputPosition);
        // The ray is 20 units long, and the mask keeps only colliders on the Entity layer.
        RaycastHit[] hits = Physics.RaycastAll(ray, 20, 1 << LayerMask.NameToLayer(Defined.LayerName.Entity));

        if (hits.Length >= 1)
        {
            // Only the first returned hit is used; if that object is inactive the result is null
            // and later hits are not tried.
            if (hits[0].collider.gameObject.activeInHierarchy)
            {
                selectEnemy = OMH2ObjectStub.GetObject<Enemy>(hits[0].collider.gameObject);
            }
        }

        return selectEnemy;
    }



    public class PlayerInfo
    {
        public int indexInTeam;
    }


    

   
}

}
