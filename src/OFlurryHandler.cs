using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// OFlurryHandler. 
/// </summary>
public class OFlurryHandler : Singleton<OFlurryHandler>
{
	// Flurry iOS ID.
	public string m_idIOS = "YOUR_FLURRY_IOS_API_KEY";
	
	// Flurry Android ID.
	public string m_idAndroid = "YOUR_FLURRY_ANDROID_API_KEY";
	
	// Session started?
	private bool m_sessionStarted = false;	
	
	// Send Once Events Dictionary.
	private string m_sendOnceEvents = string.Empty;

	/// <summary>
	/// Android Object.
	/// </summary>
	private static AndroidJavaObject jo;

	/// <summary>
	/// Every send below returns early in the Editor before touching the native object.
	/// </summary>
	void Awake ()
	{ 
		InitMgr();
	}
	
	#region Init
	
	private void InitMgr()
	{
		if (!Application.isEditor) {
			jo = new AndroidJavaObject("com.rentelor.OFlurryHandler.OFlurryHandler");
		}
		m_sendOnceEvents = ODBMgr.Instance.getString("ANALYTICS_SEND_ONCE_EVENTS");
	}

	#endregion // Init


	#region Event Tracking (Core)
	/// <summary>
	/// Send Flurry Event
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void SendEvent(string eventMsg)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		// Marks that at least one event has gone through this handler.
		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		// The Android key is passed along with every single call.
		jo.Call("SendFlurryEvent", new object[]{ eventMsg, m_idAndroid });
	}
	
	/// <summary>
	/// Send Flurry Event
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void SendEvent(string eventMsg, Hashtable parameters)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		// Parameters cross to native code as one TSV string built by TSVReader.ConvertToTSV.
		jo.Call("SendFlurryEventWithParams", new object[]{ eventMsg, m_idAndroid, TSVReader.ConvertToTSV(parameters) });
	}
	
	/// <summary>
	/// Send Flurry Timed Event.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void SendTimedEvent(string eventMsg)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		jo.Call("SendFlurryTimedEvent", new object[]{ eventMsg, m_idAndroid });
	}
	
	/// <summary>
	/// Send Flurry Timed Event.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void SendTimedEvent(string eventMsg, Hashtable parameters)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		jo.Call("SendFlurryTimedEventWithParams", new object[]{ eventMsg, m_idAndroid, TSVReader.ConvertToTSV(parameters) });
	}
	
	/// <summary>
	/// End Flurry Timed Event.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void EndTimedEvent(string eventMsg)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		jo.Call("EndFlurryTimedEvent", new object[]{ eventMsg, m_idAndroid });
	}
	
	/// <summary>
	/// End Flurry Timed Event.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void EndTimedEvent(string eventMsg, Hashtable parameters)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry cannot run in Editor.");
			return;
		}

		if (!m_sessionStarted) {
			m_sessionStarted = true;
		}

		jo.Call("EndFlurryTimedEventWithParams", new object[]{ eventMsg, m_idAndroid, TSVReader.ConvertToTSV(parameters) });
	}

	/// <summary>
	/// Send Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void SendEventOnce(string eventMsg)
	{
		// The suffix is part of the sent name, so "Tutorial" sent once reports as "Tutorial_ONCE",
		// apart from plain "Tutorial".
		eventMsg+="_ONCE";
		// Sent names accumulate in one comma-separated string, e.g. "A_ONCE,B_ONCE,", and the
		// whole list is written to ODBMgr on each new name. The name is recorded before sending,
		// so in the Editor it is marked sent even though nothing goes out.
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents+=eventMsg+",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			SendEvent(eventMsg);
		}	
	}
	
	/// <summary>
	/// Send Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void SendEventOnce(string eventMsg, Hashtable parameters)
	{
		eventMsg+="_ONCE";
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents+=eventMsg+",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			SendEvent(eventMsg, parameters);
		}	
	}
	
	/// <summary>
	/// Send Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void SendTimedEventOnce(string eventMsg)
	{
		// All once-only variants share one list and one suffix, so SendEventOnce("X") followed by
		// EndTimedEventOnce("X") skips the second call.
		eventMsg+="_ONCE";
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents += eventMsg + ",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			SendTimedEvent(eventMsg);	
		}
	}
	
	/// <summary>
	/// Send Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void SendTimedEventOnce(string eventMsg, Hashtable parameters)
	{
		eventMsg+="_ONCE";
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents+=eventMsg+",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			SendTimedEvent(eventMsg, parameters);
		}
	}
	
	/// <summary>
	/// End Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	public void EndTimedEventOnce(string eventMsg)
	{
		eventMsg+="_ONCE";
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents+=eventMsg+",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			EndTimedEvent(eventMsg);
		}
	}
	
	/// <summary>
	/// End Flurry Event once only.
	/// </summary>
	/// <param name="eventMsg">Event message.</param>
	/// <param name="parameters">Parameters.</param>
	public void EndTimedEventOnce(string eventMsg, Hashtable parameters)
	{
		eventMsg+="_ONCE";
		if(!("," + m_sendOnceEvents).Contains("," + eventMsg + ","))
		{
			m_sendOnceEvents+=eventMsg+",";
			ODBMgr.Instance.setString("ANALYTICS_SEND_ONCE_EVENTS",m_sendOnceEvents);
			EndTimedEvent(eventMsg, parameters);
		}
	}
	
	/// <summary>
	/// Sends the crash.
	/// </summary>
	/// <param name="description">Description.</param>
	public void SendCrash(string description, bool isFatal)
	{
		if (Application.isEditor) {
			Debug.Log("OFlurryHandler:: Flurry Analytics does not run in Editor.");
			return;
		}
		
		Debug.Log("OFlurryHandler:: SendCrash "+description);
		// Crash reports go out as an ordinary event named "Crash" carrying these two parameters.
		Hashtable parameters = new Hashtable();
		parameters["description"] = description;
		parameters["isFatal"] = isFatal;
		SendEvent("Crash", parameters);
	}
	#endregion // Event Tracking (Core)
}
