using UnityEngine;

/// <summary>
/// Base of a scene controller: OGameMgr and OButton hand it escape, pause and button events. Each
/// handler does nothing unless overridden.
/// </summary>
public class OGameScene : MonoBehaviour
{
	public virtual void OnKeycodeEscape()
	{
	}

	public virtual void OnScenePause(bool paused)
	{
	}

	public virtual void OnButtonUp(OButton button)
	{
	}

	public virtual void OnButtonDown(OButton button)
	{
	}
}
