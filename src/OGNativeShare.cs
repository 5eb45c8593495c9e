using UnityEngine;
using System.Collections;

public class OGNativeShare : Singleton<OGNativeShare>, IOGNativeShare
{
    private const string SCREENSHOT_FILE_NAME = "OGNativeShare_screenshot.png";

    // path of the last screenshot taken, handed to the device when sharing
    private string m_lastScreenshotPath = string.Empty;

    // the device's part (Android only)
    private AndroidJavaObject jo;

    private AndroidJavaObject bridge
    {
        get
        {
            if (jo == null)
                jo = new AndroidJavaObject("com.rentelor.OGNative.OGNativeShare");
            return jo;
        }
    }

    public void TakeScreenshot()
    {
        // a relative name is written under persistentDataPath
        Application.CaptureScreenshot(SCREENSHOT_FILE_NAME);
        m_lastScreenshotPath = Application.persistentDataPath + "/" + SCREENSHOT_FILE_NAME;
        Debug.Log("OGNativeShare TakeScreenshot " + m_lastScreenshotPath);
    }

    public void ShareWithLastScreenshot(string msg, string link)
    {
        share(msg, link, m_lastScreenshotPath);
    }

    public void TakeScreenshotAndShare(string msg, string link)
    {
        TakeScreenshot();
        // the screenshot file is written at the end of the frame, so share on the next one
        StartCoroutine(shareNextFrame(msg, link));
    }

    private IEnumerator shareNextFrame(string msg, string link)
    {
        yield return null;
        ShareWithLastScreenshot(msg, link);
    }

    public void ShareCustomImage(string msg, string link, string photoFilename)
    {
        share(msg, link, photoFilename);
    }

    private void share(string msg, string link, string imagePath)
    {
        Debug.Log("OGNativeShare share msg: " + msg + " link: " + link + " image: " + imagePath);
        if (Application.platform == RuntimePlatform.Android)
            bridge.Call("share", msg, link, imagePath);
    }
}
