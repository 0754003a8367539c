/*
 * A single dialog with one button whose action depends on how it was shown. ShowDialog makes the
 * button return to the main menu; ShowKickedOff shows the "error_103" text and makes it return to
 * login. Both actions stop game property updates and clear lobby players before loading the scene.
 */
using UnityEngine;

namespace TALTATOR
{
public class UIDialogManager : MonoBehaviour {

    public delegate void OnClickButton();

    [SerializeField]
    private LocalizationControl m_localTextCtr;
    [SerializeField]
    private LocalizationControl m_localBtnCtr;

    private OnClickButton onClickButton;

    private static UIDialogManager s_uiDialog;

    void Awake()
    {
        // The first instance becomes the singleton, and Awake hides that dialog.
        if (s_uiDialog == null)
            s_uiDialog = this;

        s_uiDialog.gameObject.SetActive(false);

    }

    public static UIDialogManager Instance
    {
        get
        {
            return s_uiDialog;
        }
    }

    // Use this for initialization
    void Start () {
        // Start runs on first activation, after a Show method may already have chosen the action.
        if (onClickButton == null)
            onClickButton = BackToMainMenu;
    }

    /// <summary>
    /// Bound to the button; runs the action picked by the last Show call.
    /// </summary>
    public void DoButton()
    {
        if (onClickButton != null)
        {
            onClickButton();
        }
    }

    public void BackToMainMenu()
    {
        wsProtocalManager.Instance.StopUpdateGameProperty();
        DataCenter.State().RemoveAllLobbyPlayer();
        UnityEngine.SceneManagement.SceneManager.LoadScene("UIGame");
    }

    public void BackToLogin()
    {
		wsProtocalManager.Instance.StopUpdateGameProperty();
		DataCenter.State().RemoveAllLobbyPlayer();
        UnityEngine.SceneManagement.SceneManager.LoadScene("UIGameLogin");
    }

    public void ShowDialog()
    {
        s_uiDialog.gameObject.SetActive(true);
        m_localTextCtr.SetText();
        onClickButton = BackToMainMenu;
    }

    public void ShowKickedOff()
    {
        s_uiDialog.gameObject.SetActive(true);
        m_localTextCtr.SetText("error_103");
        onClickButton = BackToLogin;
    }

    public void DisableDialog()
    {
        s_uiDialog.gameObject.SetActive(false);
    }

}

}
