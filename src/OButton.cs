using UnityEngine;

/// <summary>
/// A sprite button: a press on its collider sends OnButtonDown, and a release over it after that
/// press sends OnButtonUp, to the visible popup, else to the game scene.
/// </summary>
public class OButton : MonoBehaviour
{
	public string m_buttonId;
	public bool isDisabled;

	bool m_isPressed = false;

	/// <summary>
	/// A disabled button sends nothing and its sprite, if any, is tinted grey.
	/// </summary>
	public void Disable(bool disable)
	{
		isDisabled = disable;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer != null)
		{
			spriteRenderer.color = disable ? Color.grey : Color.white;
		}
	}

	void Update()
	{
		OInputMgr input = Singleton<OInputMgr>.Instance;

		if (input.isTouchDown())
		{
			m_isPressed = !isDisabled && input.isSpriteTouch(gameObject);
			if (m_isPressed)
			{
				// The receiver is looked up through OGameMgr, never through the parents: the
				// result buttons travel with the seat, which KillPlayer takes out of every parent.
				OGameScene scene = Singleton<OGameMgr>.Instance.GetActiveScene();
				if (scene != null)
				{
					scene.OnButtonDown(this);
				}
			}
		}

		if (input.isTouchUp())
		{
			bool isReleased = m_isPressed && !isDisabled && input.isSpriteTouch(gameObject);
			m_isPressed = false;
			if (isReleased)
			{
				OnRelease();

				OGameScene scene = Singleton<OGameMgr>.Instance.GetActiveScene();
				if (scene != null)
				{
					scene.OnButtonUp(this);
				}
			}
		}
	}

	/// <summary>
	/// Runs on a release over the button, before OnButtonUp is sent.
	/// </summary>
	protected virtual void OnRelease()
	{
	}
}
