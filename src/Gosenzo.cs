using UnityEngine;

public class Gosenzo : MonoBehaviour {
    /// <summary>
    /// もとのポジション
    /// </summary>
   public static float MappyPosition;
    /// <summary>
    /// 目標のポジション
    /// </summary>
    public static float TargetPosition;
    /// <summary>
    /// プレイヤーのフラグ
    /// </summary>
    public bool mappyColFlag = false;

    /// <summary>
    /// 音楽
    /// </summary>
    [SerializeField] AudioClip ringtone;
    /// <summary>
    /// 音楽停止終了のフラグ
    /// </summary>
    private bool ringtoneFinish;
    /// <summary>
    /// ヒット音終了のフラグ
    /// </summary>
    private bool hitFinish;
    /// <summary>
    /// 音楽再生回数
    /// </summary>
    int playCount = 0;

    // Start is called before the first frame update
    void Start(){
        //Animatorを取得
        Animator animator = this.gameObject.GetComponent<Animator>();
        //Animationを変更
        animator.SetTrigger("UpDown");
        //オーディオ再生
        AudioSource audio = GetComponent<AudioSource>();
        //一回だけ音を鳴らす
        audio.PlayOneShot(ringtone);
    }

    // Update is called once per frame
    void Update(){
        //transform.positionを取得
        Vector2 endPos = this.transform.position;
        //ゴセンゾアイテムが下がる
        if (!mappyColFlag) { 
            // Moves 0.3 per frame, so speed depends on frame rate; assigning the Vector2 sets z to
            // 0.
            endPos.y -= 0.3f;
            transform.position = endPos;
        }
        //目標の値をこえたらフラグをTrueにする
        if (endPos.y <= TargetPosition) { 
            mappyColFlag = true;
        }

    }
}
