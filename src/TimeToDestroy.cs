using UnityEngine;

public class TimeToDestroy : MonoBehaviour
{
    public delegate void OnDestroy();

    public OnDestroy onDestroy;

    public float time;

    private float m_timer;

    private bool m_bDoCallback = true;

    private bool enable = false;

    /// <summary>
    /// The countdown stays off until Destroy is called.
    /// </summary>
    private void Start()
    {
        m_timer = 0;
    }

    /// <summary>
    /// destroy after time seconds
    /// </summary>
    /// <param name="time">time = -1 is use source time</param>
    /// <param name="doCallback">if do callback onDestroy</param>
    public void Destroy(float time = -1, bool doCallback = true)
    {
        m_timer = 0;
        enable = true;

        m_bDoCallback = doCallback;
        // -1 keeps the inspector time; any other value replaces it for this and later calls.
        if (time != -1) this.time = time;
    }

    // Update is called once per frame
    void Update()
    {
        if(enable)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= time)
            {
                enable = false;
                m_timer = 0;

                // has callback
                if (m_bDoCallback && (onDestroy != null))
                {
                    onDestroy();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }        
    }
}
