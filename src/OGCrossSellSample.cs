/*
 * Sample wiring for OGCrossSell. OGRoot_Awake initializes the plugin with the nested sample SKU
 * and host and subscribes the close and click callbacks. OnEnter_HomeScreen asks for a full-screen
 * ad gated by CrossSellFullAdIntervalInSecs, and the buttons map to these calls and to ClearData.
 * The underneath button turns grey while pressed and counts presses, to check whether touches pass
 * through an ad shown on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class OGCrossSellSample : MonoBehaviour {

    public GameObject underneathBtn;
    /// <summary>
    /// Defaults to the nested mock host, which shadows the global constant. A value set in the
    /// Unity inspector replaces it.
    /// </summary>
    public string m_serverHost = OGConstant.OGServerHostName;
    
    private static int underneathBtnTouchedCount = 0;


    public void OGRoot_Awake()
    {
        // Set up OGCrossSell!

        OGCrossSell.Instance.EnableLogging(true);
        OGCrossSell.Instance.Init(OGConstant.Sku,
                                m_serverHost,
                                "live",
                                true);

        // register event handlers, once however often this is called
        OGCrossSell.Instance.onFullAdClosedDelegate -= OnAdClosed;
        // Removing a handler that is not subscribed does nothing, so the first call is safe and
        // later calls keep one subscription each.
        OGCrossSell.Instance.onFullAdClosedDelegate += OnAdClosed;
        OGCrossSell.Instance.onFullAdClickedDelegate -= OnAdClicked;
        OGCrossSell.Instance.onFullAdClickedDelegate += OnAdClicked;
    }
    
    
    
    public void OnAdClosed()
    {
        Debug.Log("In OGCrossSellSample.OnAdClosed() :: This is the CallBack when ad is closed.");
    }
    
    
    
    public void OnAdClicked()
    {
        var dic = OGCrossSell.Instance.GetAnalyticsAttributes();
        
        Debug.Log("In OGCrossSellSample.OnAdClicked() :: This is the CallBack when ad is clicked. Analytics Attributes: \n" + OGUtil.ConvertDictionaryToString(dic));
    }
    
    public void OnEnter_HomeScreen()
    {
        // Both branches are empty. The returned bool is only a place to react to whether the ad
        // appeared.
        if( OGCrossSell.Instance.ShowFullAdIfLongerThan(OGConstant.CrossSellFullAdIntervalInSecs) )
        {
            // ad is shown, do not do anything here.
        }
        else
        {
            // ad is not shown
        }
    }

    // Use this for initialization
    void Start () {
	
	}

    public void InitCrossSellButtonClicked()
    {
        OGRoot_Awake();
    }

    public void ShowAdButtonClicked()
    {
        OnEnter_HomeScreen();
    }

    public void ClearDataButtonClicked()
    {
        OGCrossSell.Instance.ClearData();
        Debug.Log("ClearDataButtonClicked :: Data cleared!");
    }

    public void UnderneathBtnPointerDown()
    {
        // The pre-increment makes the first press log #1. The count is static, so all instances
        // share it.
        Debug.Log("Underneath Button clicked #" + (++OGCrossSellSample.underneathBtnTouchedCount) + " times.\nYou should not be able to click this button when ads appears on top.");
        underneathBtn.GetComponent<Image>().color = Color.grey;
    }

    public void UnderneathBtnPointerUp()
    {
        underneathBtn.GetComponent<Image>().color = Color.white;
    }

    private static class OGConstant
    {
        public const string Sku = "samplesku";
        public const string OGServerHostName = "http://rentelorstudio.example/mockserver/OGCrossSellPluginSample/OGCrossSellConfigSample.xml";
        public const string EventCrossSellAdClicked = "CrossSell Ad Clicked";

        /// <summary>
        /// 60 seconds here, used in place of the global interval because of the shadowing class.
        /// </summary>
        public static readonly int CrossSellFullAdIntervalInSecs = 60;
    }

}
