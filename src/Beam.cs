/*
 * Moves a beam sideways by Speed each fixed step while isRadiationing is true: left when its x
 * scale is positive, right when it is negative. It stops once it passes a target x that Start sets
 * from the main camera. On arrival it passes the size of destroyObject, nyamcoFlag and its own y
 * to GameController.EnemyDestroyScore. It then removes each listed enemy still in
 * GameController.characters, destroys that enemy, and destroys itself. Start depends on Awake
 * having fetched the renderer and collider and built the direction checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Beam : MonoBehaviour {
	const float StageInterval = 4.8f;			// 左右の画面レイヤー感の移動距離(マッピーの移動距離)。
    const float OutOfCamera = 3.6f;				// 倒し撃ち終了になるカメラから出た座標。
    /// <summary>
    /// 3.6 / 60 gives 0.06 world units per FixedUpdate step.
    /// </summary>
    public const float Speed = 3.6f / 60f;		// ビームが展開するスピード。
    Vector3 initPosition; 						// 出現地点。
    Action<bool> BeamEnableDelegate;			// ビームをおいたり消したりするデリゲート。
    SpriteRenderer beamRenderer;				// スプライトレンダラー。
    BoxCollider2D beamCollider;					// ボックスコライダー。
    public AudioSource beamAudio;				// 倒し音用のオーディオソース。
    public bool isRadiationing;					// ビームを展開中かどうか。
    public Func<bool> LeftDirection;			// 左向きかどうか。
    public Func<bool> RightDirection;			// 右向きかどうか。
	public List<GameObject> destroyObject;		// 倒した敵情報。
    float targetPosition;						// ビームの終了座標。
    public bool nyamcoFlag;						// ゴロゴロ判定。
	public GameController gameController;
	bool isLeft;

    private void Awake() {
        // The lambda reads beamRenderer and beamCollider when it is called, so it can be built
        // before they are fetched, but it must not run before the lookups below.
        BeamEnableDelegate = (enable) => {
            beamRenderer.enabled = enable;
            beamCollider.enabled = enable;
        };
        beamRenderer = transform.GetComponent<SpriteRenderer>();
        beamCollider = transform.GetComponent<BoxCollider2D>();

        // A positive x scale counts as left and a negative one as right; a scale of exactly 0
        // matches neither.
        LeftDirection = () => transform.localScale.x > 0f;
        RightDirection = () => transform.localScale.x < 0f;

        BeamEnableDelegate(false);
        initPosition = transform.position;
    }

    // Use this for initialization
    void Start() {
        destroyObject = new List<GameObject>();
        // 予めビームが展開されて無く無効化されていたら効果音を再生する。
        if (beamRenderer.enabled == false && beamCollider.enabled == false) {
            if (SEManager.isSeOnOff == true) {
                beamAudio = GetComponent<AudioSource>();
                beamAudio.Play();
            }
        }

		gameController = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
        BeamEnableDelegate(true); // ビーム出します

		Vector2 camera = Camera.main.transform.position;
		if (RightDirection()) {    
			// Example: camera at x 0 facing right gives 0 + 4.8 + 3.6 = 8.4, which takes 140 steps
			// of 0.06 from x 0. With neither direction, targetPosition stays 0.
			targetPosition = camera.x + StageInterval + OutOfCamera;
		} else if (LeftDirection()) {
			targetPosition = camera.x - StageInterval - OutOfCamera;
		}
    }

    void FixedUpdate() {
        if (isRadiationing == true) {
            Radiation();
        }
    }

    internal void Radiation() {
        Vector3 pos = transform.position;
        if (RightDirection()) {
            // 右方向
            pos.x += Speed;
        } else if (LeftDirection()) {
            // 左方向
            pos.x -= Speed;
        } else {
            // デバッグ用
            BeamEnableDelegate(false);
            return;
        }
        transform.position = pos;
        if (RightDirection()) {
            if (transform.position.x >= targetPosition) {
				isLeft = false;
				// The score call gets the collected count before any enemy is destroyed; isLeft is
				// false on this side and true on the left side.
				gameController.EnemyDestroyScore (destroyObject.Count, nyamcoFlag, transform.position.y, ref isLeft);
				foreach (var enemy in destroyObject) {
					// Another beam that collected this enemy may have destroyed it already.
					if (enemy == null) continue;
					var eCorpse = enemy.GetComponent<Character>();
					// Only enemies still registered are removed and destroyed, so an enemy already
					// taken out of the list is not destroyed a second time.
					if(GameController.characters.Contains(eCorpse)) {
						GameController.characters.Remove(eCorpse);
						Destroy(enemy);
					}
				}
                Destroy(gameObject);
            }
        } else if(LeftDirection()) {
            if (transform.position.x <= targetPosition) {
				isLeft = true;
				gameController.EnemyDestroyScore (destroyObject.Count, nyamcoFlag, transform.position.y, ref isLeft);
				foreach (var enemy in destroyObject) {
					if (enemy == null) continue;
					var eCorpse = enemy.GetComponent<Character>();
					if(GameController.characters.Contains(eCorpse)) {
						GameController.characters.Remove(eCorpse);
						Destroy(enemy);
					}
				}
                Destroy(gameObject);
            }
        }
    }
}
