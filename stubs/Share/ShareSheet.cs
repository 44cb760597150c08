// Stand-in for the device's native share sheet: prints the file, text and address it was handed.
using UnityEngine;

namespace NativeShareStub
{
    public static class ShareSheet
    {
        public static void Share(string filePath, string text, string url)
        {
            Debug.Log("Share: " + filePath + " | " + text + " | " + url);
        }
    }
}
