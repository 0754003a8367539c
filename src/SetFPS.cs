/*
 * Sets the application's target frame rate from FPS once, on Awake.
 */
using UnityEngine;

public class SetFPS : MonoBehaviour
{

    public int FPS = 60;

    void Awake()
    {
        Application.targetFrameRate = FPS;
    }
}
