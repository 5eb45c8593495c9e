/*
 * Outside play mode, and only in the editor, re-runs camera setup every frame through Init.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OEditModeMgr : MonoBehaviour
{
	void Init()
	{
		OCameraMgr.SetupCamera();
	}

	void Update()
	{
		if (!Application.isPlaying)
		{
			if (UnityEngine.Application.isEditor)
			{
				Init();
			}	
		}
	}
}
