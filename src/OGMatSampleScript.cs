/*
 * Sample buttons for OGMat. Init enables logging and initializes the plugin with the nested
 * advertiser ID and conversion key, and MeasureEvent sends an event named from the sample SKU.
 */
using UnityEngine;

public class OGMatSampleScript : MonoBehaviour
{

    public void OGRoot_Awake()
    {
        OGMat.Instance.EnableLogging(true);
        OGMat.Instance.Init(OGConstant.MatAdvertiserId, OGConstant.MatConversionKey);
    }

    public void Init()
    {
        OGRoot_Awake();
    }

    public void MeasureEvent()
    {
        // With Sku "samplesku" the event name is "samplesku Integrated Success".
        OGMat.Instance.MeasureEvent(OGConstant.Sku+" Integrated Success");
    }


    protected static class OGConstant
    {

        public static string Sku = "samplesku";
        public static string MatAdvertiserId = "YOUR_MAT_ADVERTISER_ID";
        public static string MatConversionKey = "YOUR_MAT_CONVERSION_KEY";
    }
}
