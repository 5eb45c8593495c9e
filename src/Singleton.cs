using UnityEngine;

/// <summary>
/// Gives every manager one shared instance: the cached one while it lives, else the one in the
/// scene (inactive ones too, since some sit under roots the title hides), else a new GameObject
/// named after the type.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			// Unity's == is true for a destroyed object too, so a destroyed instance is looked up
			// again.
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>(true);
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
