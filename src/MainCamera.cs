/*
 * Scrolls the camera one 4.8-unit screen left or right when RedirectedCameraScroll is called with
 * a character, and freezes game time until the scroll ends. Update advances presentTime by
 * TimeUnit each frame rather than by delta time, because delta time is 0 while timeScale is 0. It
 * then lerps between the stored start and end positions.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
    private const float StageInterval = 4.8f;                                                                  // 画面の移動距離(マッピーの移動距離)。
    private      float presentTime;                               // 補間移動開始からの経過時間。
    [SerializeField][Range(0f,30f)]
    public       float time;                                      // 補間移動にかかる時間。
    public static float TimeUnit;                                 // 補間移動にかかる単位時間。
    private      Vector3 startPosition;                           // 補間移動開始時の座標。
    private      Vector3 endPosition;                             // 補間移動終了時の座標。
    private      bool scrollFlag;

    private void Start() {
        TimeUnit = 0.25f;
        presentTime = 0.0f;   // 補間移動開始からの経過時間。
        startPosition = transform.position;
    }
    
    private void Update() {
        if (scrollFlag == true) {
            // Example: with time 3 and TimeUnit 0.25, the camera reaches endPosition on the 12th
            // frame and the next frame ends the scroll. With time 0 the scroll ends on the first
            // frame without moving.
            presentTime += TimeUnit;
            if (presentTime > time) {
                scrollFlag = false;
                Time.timeScale = 1f;
                presentTime = 0.0f;
                return;
            }
            float elapsedTime = (presentTime / time);
            transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime);
        }
    }
    
    private void RedirectedCameraScroll(Character mappy) {
        // カメラの移動開始時の座標をセットする。
        startPosition = transform.position;

        if (mappy.RightDirection()) {
            // 既に他エリアにいるカメラを右端に移動させない。
            // Exact float comparison: this only matches if the camera lands on
            // Stage.MostRightXPosition exactly.
            if (transform.position.x == Stage.MostRightXPosition) {
                return;
            }
            endPosition = startPosition + new Vector3(StageInterval,0f,0f);
        } else if (mappy.LeftDirection()) {
            // 既に他エリアにいるカメラを左端に移動させない。
            if (transform.position.x == Stage.MostLeftXPosition) {
                return;
            }
            endPosition = startPosition + new Vector3(-StageInterval,0f,0f);
        }
        // Game time stays frozen until Update finishes the scroll and sets timeScale back to 1.
        Time.timeScale = 0;
        scrollFlag = true;
    }
}
