using UnityEngine;

/// <summary>
/// An on/off button that shows m_spriteOn or m_spriteOff. A release flips the state before
/// OnButtonUp is sent, so the receiver reads the new state.
/// </summary>
public class OSpriteToggleButton : OButton
{
	public bool m_isToggled;
	public Sprite m_spriteOn;
	public Sprite m_spriteOff;

	public void Toggle(bool isToggled)
	{
		m_isToggled = isToggled;
		GetComponent<SpriteRenderer>().sprite = m_isToggled ? m_spriteOn : m_spriteOff;
	}

	protected override void OnRelease()
	{
		Toggle(!m_isToggled);
	}
}
