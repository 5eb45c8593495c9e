/*
 * Makes in code the pieces a scene file would hold. Obj creates every object. Sprite and SpriteObj
 * add blank sprites sized in world units, and Button, Toggle, Label and Tagged build on those with
 * colliders, ids, text and tags. Blank makes each sprite at 10 pixels per world unit, so a
 * requested width and height come out as that size in the world.
 */
using UnityEngine;

/// <summary>
/// What a scene file would hold, made in code: objects with their transforms, blank placeholder
/// sprites with sizes, labels and buttons.
/// </summary>
public static class SceneKit
{
	public const float PixelsPerUnit = 100f;

	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// With worldPositionStays false, the local position set next is measured from the parent.
		// A null parent leaves the object at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A blank placeholder sprite of the given size in world units.</summary>
	public static UnityEngine.Sprite Blank(string name, float width, float height)
	{
		// For example, 0.6 by 1 gives a 6 by 10 texture, which shows as 0.6 by 1 units at 10
		// pixels per unit. A width of 0.05 truncates to 0 pixels and is clamped to 1, so it shows
		// as 0.1.
		var tex = new Texture2D(Mathf.Max(1, (int)(width * 10)), Mathf.Max(1, (int)(height * 10))) { name = name };
		// The pivot is at the centre, so a sprite extends half its size each way from its object's
		// position.
		return UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 10f);
	}

	public static SpriteRenderer Sprite(GameObject go, float width, float height)
	{
		var sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Blank(go.name, width, height);
		return sr;
	}

	public static GameObject SpriteObj(string name, Transform parent, float x, float y, float width, float height)
	{
		var go = Obj(name, parent, x, y);
		Sprite(go, width, height);
		return go;
	}

	public static T Button<T>(string id, Transform parent, float x, float y, float width = 1.4f, float height = 0.7f) where T : OButton
	{
		var go = SpriteObj(id, parent, x, y, width, height);
		// The collider matches the sprite's size, so a tap anywhere on the visible button lands in
		// it.
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		var button = go.AddComponent<T>();
		// Program.Find looks buttons up by this id before trying object names.
		button.m_buttonId = id;
		return button;
	}

	public static OButton Button(string id, Transform parent, float x, float y, float width = 1.4f, float height = 0.7f) =>
		Button<OButton>(id, parent, x, y, width, height);

	public static OSpriteToggleButton Toggle(string id, Transform parent, float x, float y)
	{
		// Toggles are 0.8 square and start in the on state.
		var toggle = Button<OSpriteToggleButton>(id, parent, x, y, 0.8f, 0.8f);
		toggle.m_spriteOn = Blank(id + "_on", 0.8f, 0.8f);
		toggle.m_spriteOff = Blank(id + "_off", 0.8f, 0.8f);
		toggle.m_isToggled = true;
		return toggle;
	}

	public static OLabel Label(string name, Transform parent, float x, float y, string text = "")
	{
		var go = Obj(name, parent, x, y);
		// The TextMesh is added before the OLabel and holds its starting text, which is empty
		// unless given.
		go.AddComponent<TextMesh>().text = text;
		return go.AddComponent<OLabel>();
	}

	/// <summary>A tagged object with a box collider: ground, or a trigger the rider passes.</summary>
	public static GameObject Tagged(string name, string tag, Transform parent, float x, float y, float width, float height, bool trigger)
	{
		var go = Obj(name, parent, x, y);
		go.tag = tag;
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		// Ground is built solid, while the score and background spawn markers are built as
		// triggers.
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// This is 44100 samples per channel at 44100 Hz over 2 channels, so every clip lasts exactly
	/// one second.
	/// </summary>
	public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 2, 44100, false);
}
