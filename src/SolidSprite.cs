/*
 * Lazily builds one shared white 32x32 RGBA32 texture and a sprite covering it, both cached in
 * statics and created on first access to sprite.
 */
using UnityEngine;

public class SolidSprite : MonoBehaviour
{
	// Texture will be 32x32
	const int texWidth = 32;
	static Texture2D texture
	{
		get
		{
			if (_texture == null)
			{
				Texture2D tex = new Texture2D(texWidth, texWidth, TextureFormat.RGBA32, true);
				tex.wrapMode = TextureWrapMode.Repeat;
				for (int y = 0; y <= texWidth; ++y)
				{
					for (int x = 0; x <= texWidth; ++x)
					{
						tex.SetPixel(x, y, Color.white);
					}
				}
				tex.Apply();
				_texture = tex;
			}
			return _texture;
		}
	}
	static Texture2D _texture = null;
	
	static Sprite _sprite;
	public static Sprite sprite
	{
		get
		{
			// Instantiate the sprite if we need to
			if (_sprite == null)
			{
				// Pixels per unit equals the width, so the sprite is one world unit square with a
				// centred pivot.
				_sprite = Sprite.Create(texture, 
				                        new Rect(0.0f, 0.0f, texWidth, texWidth),
				                        new Vector2(0.5f, 0.5f), 
				                        texWidth);
			}
			return _sprite;
		}
	}
}
