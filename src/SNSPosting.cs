/*
 * Captures a screenshot, waits for the file to be written, then shares it with a text chosen by
 * whether the collection panel is complete. A small busy indicator shows while it waits.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SNSPosting : MonoBehaviour
{

    private const string CaptureFilePath = "image.png";
    private const string URL = "";

    private const string CommonText = "元ナムコのクリエイターの手で蘇る";
    private const string ReleaseSecretText = "の開発秘話 解禁！";
    // 共通で使う固定文文章
    private const string FixedPhrase = "#タッチザマッピー\n【iOS】http://ios-store.example/app\n【Android】http://android-store.example/app";

    [SerializeField]
    CollectionPanel collectionPanel;

    string imagePath
    {
        // Must point to the file that capturing CaptureFilePath produces, because the wait loop
        // ends only once a file appears here.
        get { return Application.persistentDataPath + "/image.png"; }
    }

    public void OnClick()
    {
        var source = GetComponent<AudioSource>();
        var clip = source.clip;
        source.PlayOneShot(clip);
        StartCoroutine(Share());
    }

    /// <summary>
    /// CaptureScreenshot writes the file asynchronously, so the loop waits until the file exists
    /// with a nonzero length before sharing. The earlier capture is deleted first, so only the new
    /// one ends the wait.
    /// </summary>
    IEnumerator Share()
    {
        File.Delete(imagePath);
        Application.CaptureScreenshot(CaptureFilePath);

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        long filesize = 0;
        float time = 0;
        // There is no timeout: if the file never appears, the loop keeps yielding and the
        // indicator stays on.
        while (filesize == 0)
        {

            // Yields before the first check, so the capture requested above has a frame in which
            // to run.
            yield return null;
            var fin = new FileInfo(imagePath);
            if (fin.Exists)
            {
                filesize = fin.Length;

            }
        }
        Handheld.StopActivityIndicator();
        string tweet;
        // A complete panel puts its work title in front of the text. Otherwise the shared opening
        // line is used.
        if (collectionPanel.panelComplete)
        {
            tweet = collectionPanel.WorkTitle.text + "の開発秘話 解禁！\n#タッチザマッピー\n【iOS】http://ios-store.example/app\n【Android】http://android-store.example/app";
        }
        else
        {
            tweet = "元ナムコのクリエイターの手で蘇る\n#タッチザマッピー\n【iOS】http://ios-store.example/app\n【Android】http://android-store.example/app";
        }

        SocialConnector.Share(tweet, string.Empty, imagePath);
    }
}
