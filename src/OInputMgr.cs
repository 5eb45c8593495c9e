using UnityEngine;

/// <summary>
/// One touch for the whole game: the mouse's left button in the editor, the first touch on a
/// device. Positions come in screen pixels or in world units through the main camera.
/// </summary>
public class OInputMgr : Singleton<OInputMgr>
{
	Vector2 m_vTouchDownPos = Vector2.zero;
	Vector2 m_vLastTouchScreenPos = Vector2.zero;

	void Update()
	{
		RecordTouchDown();
	}

	/// <summary>
	/// 1 while the touch is held and on the frame it is released, else 0.
	/// </summary>
	public int getTouchCount()
	{
		if (Application.isEditor)
		{
			return (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) ? 1 : 0;
		}
		return Input.touchCount;
	}

	public bool isTouchDown()
	{
		if (Application.isEditor)
		{
			return Input.GetMouseButtonDown(0);
		}
		return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
	}

	public bool isTouch()
	{
		if (Application.isEditor)
		{
			return Input.GetMouseButton(0);
		}
		return Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled;
	}

	public bool isTouchUp()
	{
		if (Application.isEditor)
		{
			return Input.GetMouseButtonUp(0);
		}
		return Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled);
	}

	/// <summary>
	/// Screen position of the touch; with no touch on a device, where the last one was.
	/// </summary>
	public Vector2 getTouchScreenPos()
	{
		if (Application.isEditor)
		{
			m_vLastTouchScreenPos = Input.mousePosition;
		}
		else if (Input.touchCount > 0)
		{
			m_vLastTouchScreenPos = Input.GetTouch(0).position;
		}
		return m_vLastTouchScreenPos;
	}

	public Vector3 getTouchPos()
	{
		return Camera.main.ScreenToWorldPoint(getTouchScreenPos());
	}

	/// <summary>
	/// World position where the current or last touch went down.
	/// </summary>
	public Vector2 getTouchDownPos()
	{
		// Also recorded here, for callers whose Update runs before this manager's.
		RecordTouchDown();
		return m_vTouchDownPos;
	}

	/// <summary>
	/// True when there is a touch, held or released this frame, whose world point is inside an
	/// enabled 2D collider on go. While the cross-sell full ad is up, only the ad is touched.
	/// </summary>
	public bool isSpriteTouch(GameObject go)
	{
		if (getTouchCount() == 0)
			return false;

		GameObject fullAd = GameObject.Find(OGCrossSell.FullAdName);
		if (fullAd != null && fullAd != go)
			return false;

		Vector2 point = getTouchPos();
		foreach (Collider2D collider in go.GetComponents<Collider2D>())
		{
			if (collider.enabled && collider.OverlapPoint(point))
				return true;
		}
		return false;
	}

	void RecordTouchDown()
	{
		if (isTouchDown())
		{
			m_vTouchDownPos = getTouchPos();
		}
	}
}
