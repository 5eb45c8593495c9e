// Stand-in for the Unity engine's UI module (UnityEngine.UI): Text and Image as plain data.
// Written for this project.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Image : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}
