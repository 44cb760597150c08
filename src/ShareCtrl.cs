/*
 * Saves a screenshot under one fixed file name, replacing the previous one, and shares that file
 * from the persistent data path with a text and a link.
 */
using System.IO;
using NativeShareStub;
using UnityEngine;

namespace QuickGolf
{
    public static class ShareCtrl
    {
        private const string screenShotName = "screenshot.png";

        public static void MakeScreenShot()
        {
            ScreenCapture.CaptureScreenshot(screenShotName);
        }

        public static void ShareScreenshotWithText(string text, string url)
        {
            ShareSheet.Share(Path.Combine(Application.persistentDataPath, screenShotName), text, url);
        }
    }
}
