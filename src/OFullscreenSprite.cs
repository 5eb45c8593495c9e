/*
 * Creates a GameObject whose SpriteRenderer draws the shared white solid sprite tinted with the
 * given colour, on the given sorting layer and order, scaled from the game manager's camera size.
 */
using UnityEngine;

public class OFullscreenSprite : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

	public static GameObject InstantiateFullscreenSprite(string name, Color color, string sortingLayerName = "Default", int sortingOrder = 0)
	{
		GameObject sprite = new GameObject(name);
		// The solid sprite is one world unit square, so a CAMERA_SIZE of 5 gives 20 units per
		// side.
		sprite.transform.localScale = new Vector3(Singleton<OGameMgr>.Instance.CAMERA_SIZE*4,
		                                          Singleton<OGameMgr>.Instance.CAMERA_SIZE*4);
		SpriteRenderer spriteRenderer = sprite.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = SolidSprite.sprite;
		spriteRenderer.color = color;
		spriteRenderer.sortingLayerName = sortingLayerName;
		spriteRenderer.sortingOrder = sortingOrder;
		return sprite;
	}
}
