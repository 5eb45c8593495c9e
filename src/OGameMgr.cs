using UnityEngine;

/// <summary>
/// Shows one popup at a time, hands pause to the game scene and sends escape to the visible popup,
/// else to the game scene.
/// </summary>
public class OGameMgr : Singleton<OGameMgr>
{
	/// <summary>
	/// The main camera's orthographic size.
	/// </summary>
	public float CAMERA_SIZE = 5f;

	OPopupScene m_popupVisible = null;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OGameScene scene = GetActiveScene();
			if (scene != null)
			{
				scene.OnKeycodeEscape();
			}
		}
	}

	/// <summary>
	/// Hides any other shown popup and activates the one whose GameObject has this name.
	/// </summary>
	public void ShowPopup(string name)
	{
		OPopupScene popupShown = null;
		foreach (OPopupScene popup in FindObjectsOfType<OPopupScene>(true))
		{
			if (popup.gameObject.name == name)
			{
				popupShown = popup;
			}
			else if (popup.gameObject.activeSelf)
			{
				popup.gameObject.SetActive(false);
			}
		}

		if (popupShown == null)
		{
			Debug.LogError("OGameMgr :: No popup named " + name);
			m_popupVisible = null;
			return;
		}

		popupShown.gameObject.SetActive(true);
		m_popupVisible = popupShown;
	}

	public void HidePopup()
	{
		if (m_popupVisible != null)
		{
			m_popupVisible.gameObject.SetActive(false);
		}
		m_popupVisible = null;
	}

	public bool IsPopupVisible()
	{
		return m_popupVisible != null && m_popupVisible.gameObject.activeSelf;
	}

	public void SetPaused(bool paused)
	{
		OGameScene scene = GetGameScene();
		if (scene != null)
		{
			scene.OnScenePause(paused);
		}
	}

	/// <summary>
	/// The scene that gets input: the visible popup, else the game scene (null if there is none).
	/// </summary>
	public OGameScene GetActiveScene()
	{
		if (IsPopupVisible())
		{
			return m_popupVisible;
		}
		return GetGameScene();
	}

	OGameScene GetGameScene()
	{
		foreach (OGameScene scene in FindObjectsOfType<OGameScene>())
		{
			if (!(scene is OPopupScene))
			{
				return scene;
			}
		}
		return null;
	}
}
