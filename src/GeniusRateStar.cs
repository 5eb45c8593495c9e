/*
 * Sets a star's sprite and disabled flag together; isDisable returns the flag last set.
 */
using UnityEngine;

public class GeniusRateStar : MonoBehaviour
{
	bool m_bIsStarDisable;

	public void setSprite(Sprite sSprite, bool isDisable)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = sSprite;
		m_bIsStarDisable = isDisable;
	}

	public bool isDisable()
	{
		return m_bIsStarDisable;
	}
}
