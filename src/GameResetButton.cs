/*
 * Deletes all saved PlayerPrefs data, clears TutorialController.fromHome and loads Title. The
 * coroutine runs synchronously up to its yield, so the delete happens before the load request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GameResetButton : MonoBehaviour {
	
    public void OnClick()
    {
        StartCoroutine(SaveDataDelete());

		TutorialController.fromHome = false;

        SceneManager.LoadScene("Title");
    }

    private IEnumerator SaveDataDelete()
    {
        PlayerPrefs.DeleteAll();

        yield break;
    }
}
