/*
 * Keeps a bar 5 pixels below bindPlayer's projected hpBarPoint, updating in LateUpdate after that
 * frame's movement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALTATOR
{
public class UIDummyMpBar : MonoBehaviour {

    public OMH2ActiveObject bindPlayer;

    private Slider slider;

	// Use this for initialization
	void Start () {
        slider = this.gameObject.GetComponent<Slider>();
    }

    void LateUpdate()
    {
        Vector3 pos = GameLogic.Instance.GetCamera().WorldToScreenPoint(bindPlayer.hpBarPoint.position);
        Vector3 posNew = new Vector3(pos.x, pos.y - 5, pos.z);
        transform.position = posNew;


    }
}

}
