using UnityEngine;

/// <summary>
/// Sets the main camera up for the game: orthographic, sized by OGameMgr.CAMERA_SIZE.
/// </summary>
public class OCameraMgr
{
	public static void SetupCamera()
	{
		Camera camera = Camera.main;
		if (camera == null)
			return;

		camera.orthographic = true;
		camera.orthographicSize = Singleton<OGameMgr>.Instance.CAMERA_SIZE;
	}
}
