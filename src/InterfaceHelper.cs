using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds scene objects by an interface, which FindObjectsOfType cannot take.
/// </summary>
public static class InterfaceHelper
{
	/// <summary>
	/// The scene's MonoBehaviours that implement T; inactive ones only when includeInactive.
	/// </summary>
	public static List<T> FindObjects<T>(bool includeInactive) where T : class
	{
		List<T> found = new List<T>();
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>(includeInactive))
		{
			T item = behaviour as T;
			if (item != null)
			{
				found.Add(item);
			}
		}
		return found;
	}
}
