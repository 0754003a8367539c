/*
 * Keeps the chosen hero, team and scene name across scene loads in a single persistent object. The
 * first instance to wake registers itself, is marked DontDestroyOnLoad and defaults the scene name
 * to "TestFreedom". Any later instance is not registered, and Instance stays null until one has
 * woken.
 */
using UnityEngine;

namespace TALTATOR {
public class NetworkSave : MonoBehaviour {

    static NetworkSave m_instance;

    public int selectHeroIndex { get; set; }
    public int selectGroup { get; set; }
    public string selecetSceneName { get; set; }

    void Awake() {
        // A second NetworkSave does not replace the first and is not destroyed here. Its values
        // are never read through Instance.
        if (m_instance == null) {
            m_instance = this;
            DontDestroyOnLoad(this);
            selecetSceneName = "TestFreedom";
        }
    }

    public static NetworkSave Instance {
        get {
            return m_instance;
        }
    }
    

}

}
