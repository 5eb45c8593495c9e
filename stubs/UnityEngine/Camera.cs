// Stand-in for the Unity engine (UnityEngine): the camera's projection for an orthographic 2D
// view. Render draws nothing: the target texture becomes the blank background. Written for this project.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Engine.FindComponents(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		float UnitsPerPixel => orthographicSize * 2f / pixelHeight;

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - pixelWidth / 2f) * UnitsPerPixel, p.y + (screen.y - pixelHeight / 2f) * UnitsPerPixel, p.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) / UnitsPerPixel + pixelWidth / 2f, (world.y - p.y) / UnitsPerPixel + pixelHeight / 2f, world.z - p.z);
		}

		public void Render() { if (targetTexture != null) targetTexture.m_fill = backgroundColor; }
	}
}
