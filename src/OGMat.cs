using UnityEngine;
using MATSDK;

/// <summary>
/// OGMat. Measures installs/sessions and events through the MAT SDK.
/// </summary>
public class OGMat : Singleton<OGMat>, IOGMat
{
    private bool m_enableLogging = false;

    public void EnableLogging(bool enableLogging)
    {
        m_enableLogging = enableLogging;
    }

    /// <summary>
    /// Starts the SDK (in debug mode when logging is on) and measures a session.
    /// </summary>
    public void Init(string advertiserId, string conversionKey)
    {
        if (m_enableLogging)
            Debug.Log("OGMat :: Init advertiserId=" + advertiserId);

        MATBinding.Init(advertiserId, conversionKey);
        MATBinding.SetDebugMode(m_enableLogging);
        MATBinding.MeasureSession();
    }

    public void MeasureEvent(string eventName)
    {
        if (m_enableLogging)
            Debug.Log("OGMat :: MeasureEvent " + eventName);

        MATBinding.MeasureEvent(eventName);
    }
}
