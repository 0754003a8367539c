/*
 * Shares a fixed URL, or a freshly captured screenshot, through the native share call.
 * ShareCapture clears any old image, asks Unity for a capture, and then a coroutine polls every
 * 0.05 seconds until the file exists before sharing its path.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using Syrolor;

public class ShareTest : MonoBehaviour
{

    public string ScreenshotName = "screenshot.png";

    public void ShareURL()
    {
        string weixinshareurl = "http://203.0.113.10:8080/friend/index.jsp?tag=ShareInviteTest&name=sampleuser&token=" + "YOUR_SHARE_TOKEN";

        SyrolorSDK.NativeShare.ShareURL("Share To:", weixinshareurl, "share content test", null);
    }

    public void ShareCapture()
    {
        string path = Application.persistentDataPath + "/" + ScreenshotName;
        if (File.Exists(path))
        {
            // Removing the previous image makes the poll below wait for this capture instead of
            // finding an old file.
            File.Delete(path);
        }
        ScreenCapture.CaptureScreenshot(ScreenshotName);

        StartCoroutine(delayedShareImg(path));
    }

    IEnumerator delayedShareImg(string path)
    {
        while (!File.Exists(path))
        {
            yield return new WaitForSeconds(0.05f);
        }
        SyrolorSDK.NativeShare.ShareImage("Share Image test", path);
    }
}
