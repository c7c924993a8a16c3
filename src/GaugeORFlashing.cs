/*
 * Keeps the choice between a gauge display and a flashing display, saved as an int under the GorF
 * key and mirrored in Tap.Gaugeflag. Start reads the saved value, writing Flashing as the default
 * when none exists, and applies it through the matching click handler. Each handler sets
 * Tap.Gaugeflag, saves and flushes its choice, and clears the materials of this object's child
 * images. It then gives this object's own image the yellow material and the other button's images
 * the grey one.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/** ゲージ表示とフラッシング表示を切り替えるクラス */
public class GaugeORFlashing : MonoBehaviour
{
    /** 選択状態の保存キー */
    private const string GorF = "GorF";

    /** ゲージのボタン */
    [SerializeField]
    private GameObject gauge;

    /** フラッシングのボタン */
    [SerializeField]
    private GameObject flashing;

    private State presentState = State.Flashing;

    /// <summary>
    /// Enum values are stored in save data: Gauge is 0 and Flashing is 1, as the click handlers
    /// write them.
    /// </summary>
    private enum State{
        Gauge,
        Flashing,
    }
    /** セーブデータの情報を読み込む */
    private void Start(){
        // -1 marks a missing key, and any negative value is treated as unsaved.
        int loadFlag = PlayerPrefs.GetInt(GorF, -1);
        // 未保存ならフラッシングを保存する
        if(loadFlag < 0){
            loadFlag = (int)State.Flashing;

            PlayerPrefs.SetInt(GorF, loadFlag);
            PlayerPrefs.Flush();
        }
        // A saved value other than 0 or 1 matches neither case, leaving Tap.Gaugeflag and all
        // materials unchanged.
        switch ((State)loadFlag){
            case State.Gauge:
                Tap.Gaugeflag = true;
                this.GaugeOnClick();
                break;
            case State.Flashing:
                Tap.Gaugeflag = false;
                this.FlashingOnClick();
                break;
        }
    }
    /** ゲージを選択する */
    public void GaugeOnClick(){
        //ゲージを有効に
        Tap.Gaugeflag = true;
        {   
            //選択状態を保存
            PlayerPrefs.SetInt(GorF,(int)State.Gauge);
            PlayerPrefs.Flush();
            //子の画像のマテリアルをリセット
            Image[] imageTransform = GetComponentsInChildren<Image> ();
            // GetComponentsInChildren includes this object's own Image, so it is cleared too
            // before receiving yellow below.
            foreach (Image image in imageTransform) {
                image.material = null;
            }
            {   //ゲージを押すと選択状態になる
                Image GaugeImage = GetComponent<Image> ();
                GaugeImage.material = Resources.Load ("Material/yellow") as Material;
                {   //ゲージ選択時フラッシングを押すと未選択になる
                    Image[] FlashingImage = flashing.GetComponentsInChildren<Image> ();
                    foreach (Image image in FlashingImage) {
                        // Resources.Load runs once for each image in the other button's hierarchy.
                        image.material = Resources.Load ("Material/Grey") as Material;
                    }
                }
                
            }
        }
    }

    /** フラッシングを選択する */
    public void FlashingOnClick (){
        //フラッシングを有効に
        Tap.Gaugeflag = false;
        {   
            //選択状態を保存
            PlayerPrefs.SetInt(GorF,(int)State.Flashing);
            PlayerPrefs.Flush();
            //子の画像のマテリアルをリセット
            Image[] imageTransform = GetComponentsInChildren<Image> ();
            foreach (Image image in imageTransform) {
                image.material = null;
            }
            {   //フラッシングを押すと選択状態になる
                Image FlashingImage = GetComponent<Image> ();
                FlashingImage.material = Resources.Load ("Material/yellow") as Material;
                {   //フラッシング選択状態でゲージを押すと未選択になる
                    Image[] GaugeImage = gauge.GetComponentsInChildren<Image> ();
                    foreach (Image image in GaugeImage) {
                        // Mirrors GaugeOnClick with the roles swapped: this object goes yellow,
                        // and the gauge button's images go grey.
                        image.material = Resources.Load ("Material/Grey") as Material;
                    }
                }
                
            }
        }
    }
}
