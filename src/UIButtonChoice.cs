/*
 * Acts as a two-state toggle: each click on the sibling UIEventButton flips select between 0 and
 * 1. It then shows the matching image, colours the matching text and passes the click on through
 * its own onButtonClick event.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIButtonChoice : MonoBehaviour
{
    public GameObject image1;
    public GameObject text1;
    public GameObject image2;
    public GameObject text2;
    public Color selectColor;
    public Color normalColor;

    /// <summary>
    /// With 0, image1 is shown and text1 highlighted; with any other value, image2 is shown and
    /// text2 highlighted.
    /// </summary>
    public int select;

    public event ButtonEvent onButtonClick;

    // Use this for initialization
    void Start()
    {
        UIEventButton button = this.GetComponent<UIEventButton>();
        button.onButtonClick += onButtonUp;

        select = 0;
        UpdateState();
    }

    void onButtonUp(GameObject obj)
    {
        // Any non-zero state, such as 5 set through SetState, flips to 0.
        select = (select == 0) ? 1 : 0;
        UpdateState();

        if (onButtonClick != null)
        {
            onButtonClick(this.gameObject);
        }
    }

    public void SetState(int state)
    {
        select = state;
        UpdateState();
    }

    private void UpdateState()
    {
        if (select == 0)
        {
            image1.SetActive(true);
            image2.SetActive(false);
            text1.GetComponent<Text>().color = selectColor;
            text2.GetComponent<Text>().color = normalColor;
        }
        else
        {
            image1.SetActive(false);
            image2.SetActive(true);
            text1.GetComponent<Text>().color = normalColor;
            text2.GetComponent<Text>().color = selectColor;
        }
    }
}
