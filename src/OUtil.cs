/*
 * Static helpers for captures and small values. getCameraTexture renders a camera once into a
 * temporary 1024x1024 render texture and copies it into a Texture2D. getBytesForCameraTexture
 * passes that copy to getByteForTexture, which returns PNG bytes as Base64. saveTexture writes PNG
 * bytes under the persistent data path.
 */
using UnityEngine;

public class OUtil : MonoBehaviour
{
	public static string getByteForTexture(Texture2D photo) 
	{
		// The PNG bytes come back as Base64. Any other texture format returns string.Empty.
		if (photo.format == TextureFormat.Alpha8 || 
		    photo.format == TextureFormat.ARGB32 || 
		    photo.format == TextureFormat.RGB24 || 
		    photo.format == TextureFormat.RGBA32)
		{
			byte[] imgBytes = photo.EncodeToPNG();
			string imgBytesString = System.Convert.ToBase64String(imgBytes);
			Debug.Log("OUtil :: getByteForTexture " + imgBytesString);
			return imgBytesString;
		}
		else
		{
			Debug.Log("OUtil :: Texture format needs to be ARGB32, RGBA32, RGB24 or Alpha8");
			return string.Empty;
		}
	}

	public static Texture2D getCameraTexture(Camera cam)
	{
		Debug.Log("OUtil :: getCameraTexture");
		
		// The camera must render into this texture, and it must also be active, because ReadPixels
		// reads from RenderTexture.active.
		cam.targetTexture = new RenderTexture(1024, 1024, 24, RenderTextureFormat.ARGB32); 
		RenderTexture.active = cam.targetTexture;
		
		cam.Render();
		
		Texture2D result = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
		result.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
		result.Apply();
		
		// Reset so later rendering no longer targets the temporary texture, which is released.
		RenderTexture.active = null; 
		Destroy(cam.targetTexture);
		cam.targetTexture = null;
		
		return result;
	}


	public static string getBytesForCameraTexture(Camera cam)
	{
		Debug.Log("OUtil :: getBytesForCameraTexture");
		return getByteForTexture(getCameraTexture(cam));
	}

	public static void saveTexture(Texture2D texture, string fileName)
	{
		Debug.Log("OUtil :: saveTexture");
			
		byte[] bytes = texture.EncodeToPNG();
		// WriteAllBytes overwrites an existing file, and any subfolder in the name must already
		// exist.
		string fullPath = Application.persistentDataPath + "/" + fileName;
		System.IO.File.WriteAllBytes(fullPath, bytes);
	}

	public static bool IsInternetAvailable()
	{
		bool isAvailable = false;
	
		
		return isAvailable;
	}

	public static bool getRandomBool() {
		// The int overload of Range excludes its maximum, so the value is 0 or 1, and 0 gives
		// true.
		int randomValue = Random.Range(0, 2);
		if (randomValue == 0)
			return true;
		else
			return false;
	}

	public static Vector3 getVector3(float value)
	{
		return new Vector3(value, value, value);
	}
}
