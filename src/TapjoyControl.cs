/*
 * Wraps one Tapjoy placement behind a singleton that survives scene loads. When Tapjoy reports a
 * connection, the placement is created if none was assigned, and its content is requested. A
 * successful request raises showAd, and GetAdEnable and ShowContent check that flag together with
 * the placement's own readiness before anything is shown. Finishing a video calls
 * UIGamePublicControl's ConcentOpen and sends an AdAward request to the server. It then requests
 * the next content at once and lowers showAd until that request succeeds.
 */
using UnityEngine;

public class TapjoyControl : MonoBehaviour
{
    /// <summary>
    /// Set by Awake for the first instance to wake, or by Instance when none exists yet; later
    /// instances leave it unchanged.
    /// </summary>
    private static TapjoyControl s_instance = null;
    /// <summary>
    /// Public so a placement can be assigned in the Inspector; if it is still null when Tapjoy
    /// connects, HandleConnectSuccess creates one.
    /// </summary>
    public TapjoyUnity.TJPlacement directPlayPlacement;

    /// <summary>
    /// Raised by HandlePlacementRequestSuccess and lowered by Start, HandleConnectSuccess and
    /// SendVideoComplete; it gates both GetAdEnable and ShowContent.
    /// </summary>
    private bool showAd = false;
    /// <summary>
    /// While true, Update polls the placement every frame and shows it as soon as its content is
    /// ready.
    /// </summary>
    private bool waitAdReady = false;

    /// <summary>
    /// Creates a host GameObject on first access when no instance exists, so callers reach the
    /// component even if none was placed in the scene.
    /// </summary>
    public static TapjoyControl Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "TapjoyControl";
                s_instance = obj.AddComponent<TapjoyControl>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        // Keeps the first instance; a later one still survives scene loads but is not the one
        // Instance returns.
        if (s_instance == null)
        {
            s_instance = this;
        }
        DontDestroyOnLoad(this);
    }

    public bool GetAdEnable()
    {

        bool ret = false;
        // showAd is tested first, so the placement is only queried once a content request has
        // succeeded.
        if (showAd && directPlayPlacement.IsContentReady())
        {
            ret = true;
        }

        return ret;
    }

    public string samplePlacementName = "ChickenMenu";

    // Use this for initialization
    void Start()
    {
        OpenClikPlugin.Initialize("YOUR_OPENCLIK_APP_ID");
        this.showAd = false;
        this.waitAdReady = false;
    }

    /// <summary>
    /// The Tapjoy events are static, so every handler added here is removed in OnDisable; without
    /// that, a disabled or destroyed component would keep receiving callbacks.
    /// </summary>
    void OnEnable()
    {
        // Set up the Tapjoy delegates
        TapjoyUnity.Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        TapjoyUnity.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TapjoyUnity.TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TapjoyUnity.TJPlacement.OnContentReady += HandlePlacementContentReady;
        TapjoyUnity.TJPlacement.OnContentShow += HandlePlacementContentShow;
        TapjoyUnity.TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        TapjoyUnity.TJPlacement.OnRewardRequest += HandleOnRewardRequest;

        TapjoyUnity.TJPlacement.OnVideoStart += HandleVideoStart;
        TapjoyUnity.TJPlacement.OnVideoError += HandleVideoError;
        TapjoyUnity.TJPlacement.OnVideoComplete += HandleVideoComplete;

        // OnContentReady now has two handlers, HandlePlacementContentReady and this one, and both
        // run on each notification.
        TapjoyUnity.TJPlacement.OnContentReady += HandleContentReady;
    }

    void OnDisable()
    {
        TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        TapjoyUnity.TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TapjoyUnity.TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TapjoyUnity.TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TapjoyUnity.TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TapjoyUnity.TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        TapjoyUnity.TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

        TapjoyUnity.TJPlacement.OnVideoStart -= HandleVideoStart;
        TapjoyUnity.TJPlacement.OnVideoError -= HandleVideoError;
        TapjoyUnity.TJPlacement.OnVideoComplete -= HandleVideoComplete;

        TapjoyUnity.TJPlacement.OnContentReady -= HandleContentReady;
    }


    /// <summary>
    /// Does nothing unless a request has succeeded and the placement reports content ready, so
    /// callers need no checks of their own.
    /// </summary>
    public void ShowContent()
    {
        if (showAd && directPlayPlacement.IsContentReady())
        {
            directPlayPlacement.ShowContent();
            Debug.Log("show ad ok");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The wait is polled here rather than driven by a callback, so the content shows on the
        // first frame the placement reports it ready.
        if (waitAdReady)
        {
            if (directPlayPlacement.IsContentReady())
            {
                UIGamePublicControl.Instance.ConcentClose();
                directPlayPlacement.ShowContent();
                // Cleared after showing, so the content is shown once per wait instead of on every
                // frame.
                waitAdReady = false;
            }
        }
    }

    /// <summary>
    /// Requires directPlayPlacement to be set, either in the Inspector or by HandleConnectSuccess.
    /// </summary>
    public void RequestContent()
    {
        directPlayPlacement.RequestContent();
    }

    // Handle Tapjoy Connect Notification
    public void HandleConnectSuccess()
    {
        Debug.Log("Tapjoy:--- HandleConnectSuccess");

        // An Inspector-assigned placement is kept; only a missing one is created under the name
        // ChickenMenu.
        if (directPlayPlacement == null)
        {
            directPlayPlacement = TapjoyUnity.TJPlacement.CreatePlacement("ChickenMenu");
        }

        // request the placement's content
        directPlayPlacement.RequestContent();

        // Kept low until HandlePlacementRequestSuccess confirms the new request.
        this.showAd = false;
    }

    // Placement Notifications
    public void HandlePlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
    {
        // Raised for any placement whose request succeeds, not only directPlayPlacement.
        this.showAd = true;

        Debug.Log("Tapjoy:--- HandlePlacementRequestSuccess for placement " + placement.GetName());
    }

    public void HandleOnPurchaseRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string productId)
    {
        Debug.Log("Tapjoy:--- HandleOnPurchaseRequest for placement " + placement.GetName());
    }

    public void HandleOnRewardRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log("Tapjoy:--- HandleOnRewardRequest for placement " + placement.GetName());
    }

    public void HandlePlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
    {
        Debug.Log("Tapjoy:--- HandlePlacementRequestFailure for placement " + placement.GetName() + "with error: " + error);
    }

    public void HandlePlacementContentReady(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandlePlacementContentReady for placement " + placement.GetName());
    }

    public void HandlePlacementContentShow(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandlePlacementContentShow for placement " + placement.GetName());
    }

    public void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandlePlacementContentDismiss for placement " + placement.GetName());
    }

    // Placement delegate contentReady that indicates AVAILABLE CONTENT


    public void HandleContentReady(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandleContentReady for placement " + placement.GetName());
    }

    // Video Delegates
    public void HandleVideoStart(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandleVideoStarted for placement " + placement.GetName());
    }

    public void HandleVideoError(TapjoyUnity.TJPlacement placement, string message)
    {
        Debug.Log("Tapjoy:--- HandleVideoError for placement " + placement.GetName() + "with message: " + message);
    }

    public void HandleVideoComplete(TapjoyUnity.TJPlacement placement)
    {
        Debug.Log("Tapjoy:--- HandleVideoComplete for placement " + placement.GetName());
        // Completing a video is what starts the award flow.
        SendVideoComplete();

    }

    /// <summary>
    /// Steps run in order: ConcentOpen on the UI, then the AdAward request, then a fresh content
    /// request, and finally showAd is lowered so nothing is shown before the new request succeeds.
    /// </summary>
    public void SendVideoComplete()
    {
        UIGamePublicControl.Instance.ConcentOpen();
        TALTATOR.wsProtocalManager.Instance.SendRequest(TALTATOR.Command.Type.AdAward);

        // Guarded because no placement exists when neither the Inspector nor a connect has
        // supplied one.
        if (directPlayPlacement != null)
        {
            directPlayPlacement.RequestContent();
        }

        this.showAd = false;
    }
}
