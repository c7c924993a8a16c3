// Stand-in for the SocialConnector share-sheet plug-in (not rebuilt): a share is logged as a
// `share` line with its text and image path.
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text, string url, string imagePath)
    {
        Engine.Log("share " + text + " | " + imagePath);
    }
}
