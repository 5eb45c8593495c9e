using UnityEngine;

/// <summary>
/// Shows a text or a number through the TextMesh on its object.
/// </summary>
public class OLabel : MonoBehaviour
{
	public void UpdateLabel(string text)
	{
		GetComponent<TextMesh>().text = text;
	}

	public void UpdateLabel(int value)
	{
		UpdateLabel(value.ToString());
	}

	public void UpdateLabel(float value)
	{
		UpdateLabel(value.ToString());
	}
}
