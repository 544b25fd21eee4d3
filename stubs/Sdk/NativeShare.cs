// Stand-in for the NativeShare plug-in (the phone's share sheet is not on this machine): prints
// what would be shared and whether the file exists.
using System.IO;
using UnityEngine;

public class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("[Share] " + body + " | " + url + " | file " + filePath + (File.Exists(filePath) ? " (exists)" : " (missing)"));
    }
}
