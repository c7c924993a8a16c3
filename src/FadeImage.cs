/*
 * Each FadeOut call raises the image's alpha by 0.03 and loads the named scene only on a call made
 * after alpha has passed 1, so callers must call it repeatedly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {

    [SerializeField]
    private Image fadeImage;
  
    public void FadeOut(string sceneName){
        if(fadeImage.color.a > 1.0f)
        {
            SceneManager.LoadScene(sceneName);
  
        }else{
            Color alpha = fadeImage.color;
            alpha.a += 0.03f;
            fadeImage.color = alpha;
        }
    }

}
