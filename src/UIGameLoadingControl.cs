/*
 * Loads the next scene in the background and shows its progress each frame, switching scenes once
 * loading reaches 90%.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class UIGameLoadingControl : MonoBehaviour
{
    public GameObject hero;

    public Slider loadingSlider;
    public Text loadingText;

    public Text tip;
    public string tipKey;
    public int tipMax;
    private AsyncOperation async;
    void Start()
    {
        StartCoroutine(loadScene());
    }
    IEnumerator loadScene()
    {
        async = SceneManager.LoadSceneAsync(UIEventManger.Instance.NextScene);
        // Unity holds the load at 0.9 until activation is allowed.
        async.allowSceneActivation = false;
        yield return async;
    }

    void Update()
    {
        // E.g. 0.456 shows 45; from 0.9 on it shows 100.
        float toProgress = async.progress < 0.9f ? (int)(async.progress * 100) : 100;
        if (async.progress >= 0.9f)
        {
            async.allowSceneActivation = true;
        }
        loadingSlider.value = toProgress;
    }
}
