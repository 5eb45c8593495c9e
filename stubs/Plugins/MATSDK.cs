// Stand-in for the MAT (Mobile App Tracking) SDK plug-in behind OGMat.
// This is a plain stand-in: there is no tracking server, each call only logs itself.
using UnityEngine;

namespace MATSDK
{
    public static class MATBinding
    {
        public static void Init(string advertiserId, string conversionKey)
        {
            Debug.Log("MATBinding :: Init advertiserId=" + advertiserId + " conversionKey=" + conversionKey);
        }

        public static void SetDebugMode(bool enable)
        {
            Debug.Log("MATBinding :: SetDebugMode " + enable);
        }

        public static void MeasureSession()
        {
            Debug.Log("MATBinding :: MeasureSession");
        }

        public static void MeasureEvent(string eventName)
        {
            Debug.Log("MATBinding :: MeasureEvent " + eventName);
        }
    }
}
