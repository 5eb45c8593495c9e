// Stand-in for the iTween plug-in: only MoveUpdate, which eases an object toward a target each
// frame. A small replacement written for this project.
using UnityEngine;

public class iTween
{
	/// <summary>
	/// Called every frame. Moves the object part of the way toward position, so that it arrives
	/// in about time seconds.
	/// </summary>
	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		Transform t = target.transform;
		t.position += (position - t.position) * Mathf.Clamp01(Time.deltaTime / time);
	}
}
