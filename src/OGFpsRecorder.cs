using UnityEngine;

/// <summary>
/// OGFpsRecorder. Measures the frame rate between BeginRecording and StopRecording (frames and
/// unscaled time) and logs its average and lowest. The on screen display is the FPS component on
/// an object of its own, made on first use.
/// </summary>
public class OGFpsRecorder : Singleton<OGFpsRecorder>
{
	private bool m_recording = false;
	private int m_frames = 0;
	private float m_seconds = 0;
	private float m_lowestFps = Mathf.Infinity;

	private FPS m_fpsDisplay;

	void Update()
	{
		if (!m_recording)
			return;

		float dt = Time.unscaledDeltaTime;
		m_frames++;
		m_seconds += dt;
		if (dt > 0 && 1f / dt < m_lowestFps)
			m_lowestFps = 1f / dt;
	}

	public void BeginRecording()
	{
		m_recording = true;
		m_frames = 0;
		m_seconds = 0;
		m_lowestFps = Mathf.Infinity;
		Debug.Log("OGFpsRecorder :: BeginRecording");
	}

	public void StopRecording()
	{
		m_recording = false;
		float average = (m_seconds > 0) ? m_frames / m_seconds : 0;
		float lowest = (m_frames > 0) ? m_lowestFps : 0;
		Debug.Log(string.Format("OGFpsRecorder :: StopRecording - average {0:0.0} fps, lowest {1:0.0} fps ({2} frames in {3:0.00} s)", average, lowest, m_frames, m_seconds));
	}

	public void EnableOnScreenDisplay(bool enable)
	{
		if (m_fpsDisplay == null)
		{
			GameObject go = new GameObject("FPS");
			go.transform.parent = transform;
			m_fpsDisplay = go.AddComponent<FPS>();
		}
		m_fpsDisplay.enabled = enable;
	}
}
