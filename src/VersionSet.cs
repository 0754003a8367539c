using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the label from a localisation key with the application version as argument.
/// </summary>
public class VersionSet : MonoBehaviour
{
    public string verKey;

    // Use this for initialization
    void Start()
    {
        LocalizationText.SetText(GetComponent<Text>(), verKey, Application.version);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
