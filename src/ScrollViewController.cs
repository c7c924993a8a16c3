/*
 * On Awake, builds one button per entry of the StageFilePaths asset loaded from Resources and
 * labels each button with its path string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewController : MonoBehaviour
{

    private const string AddStage = "Add Stage";
    private const string textPath = "/Resources/Text/";

    private const string StageTextPathsStr = "StageTextPaths";
    private const string buttonPrefab = "Prefabs/Button";

    private void Awake()
    {
        ButtonGenerate();
    }

    private void ButtonGenerate()
    {
        var stagepaths = Resources.Load<StageFilePaths>(StageTextPathsStr);

        foreach (var path in stagepaths.paths)
        {
            var item = Instantiate(Resources.Load(buttonPrefab)) as GameObject;
            // Passing false keeps the prefab's local position, rotation and scale instead of
            // preserving its world placement under the new parent.
            item.transform.SetParent(transform, false);

            var name = item.GetComponentInChildren<Text>();
            name.text = path;
        }
    }
}
