/*
 * Keeps a single persistent instance that refills the saved life count by one point per 300
 * seconds, up to 5. Start first credits points earned while the app was away, using the wall-clock
 * time and remaining countdown that OnApplicationPause saved. It then loops every frame,
 * recomputing the public time (seconds left until the next point) from real time since startup.
 * When time reaches zero, it saves the increased life. LifeTime reads instance.time to draw the
 * countdown.
 */
using UnityEngine;
using System.Collections;
using System;

public class LifeManage : MonoBehaviour {
    private const int HealTime = 300;        // 時間経過によるライフ増加に必要な秒数。
    public  const int LifeMax = 5;           // ライフ数の上限値。
    public  const int LifeMin = 0;           // ライフ数の下限値。

    // セーブデータで使うキー。
    public  const string LifeOnOffSprite = "LifeOnOffSprite/";
    public  const string LifeOn  = "Heart";
    public  const string LifeOff = "emptyHeart";
    public  const string Life = "Life";
    private const string LifeTimer = "LifeTimer";
    private const string Year = "Year";
    private const string Month = "Month";
    private const string Day = "Day";
    private const string Hour = "Hour";
    private const string Minute = "Minute";
    private const string Second = "Second";
    private const string Timer = "Timer";
    public  static LifeManage instance;     // ライフ管理用スクリプトのインスタンスを指定する変数。
    public  bool CountDown;          // カウントダウンを開始する為のフラグ
    /// <summary>
    /// Counts down only while life is below LifeMax; once life is full it is held at 300.
    /// </summary>
    public  int time = HealTime;     // 自動回復までの時間(終了後の起動時に参照される)。
    private int throughTime;         // 時間経過によるライフ増加における、大きい単位数(5分)まで加算した後の余りの秒数。
    private int prevTime;            // カウントダウン開始時刻。

    private void Awake () {
        // A copy created by a later scene load destroys itself, so only the first instance's
        // countdown runs.
        if(instance == null) {
            instance = this;    // LifeManageのインスタンスを指定する。
            throughTime = 0;
            prevTime = 0;       // カウントダウンを開始した時点の経過時間(秒)。        
            DontDestroyOnLoad(gameObject);  // シーン間で破壊されないようにする。
        }
        else {
            Destroy(gameObject);  // 生成されているインスタンスがある場合は後から生成されたインスタンスを破壊する。
        }
    }

    private IEnumerator Start () {
        // 前終了時の時刻の取得。
        System.DateTime now = DateTime.Now;
        int year = PreviewLabs.PlayerPrefs.GetInt(Year, now.Year);
        int month = PreviewLabs.PlayerPrefs.GetInt(Month, now.Month);
        int day = PreviewLabs.PlayerPrefs.GetInt(Day, now.Day);
        int hour = PreviewLabs.PlayerPrefs.GetInt(Hour, now.Hour);
        int minute = PreviewLabs.PlayerPrefs.GetInt(Minute, now.Minute);
        int second = PreviewLabs.PlayerPrefs.GetInt(Second, now.Second);
        time = PreviewLabs.PlayerPrefs.GetInt (Timer, time);
            
        // 終了時と今の時刻の差を、秒に変換する。
        var prev = new DateTime(year, month, day, hour, minute, second);
        TimeSpan ts = now - prev;
        int totalSeconds = (int)Math.Floor(ts.TotalSeconds);
        // Example: 120 seconds left at exit and 700 seconds away gives timeDiff 580. Life gains 1
        // for the expired countdown plus 580 / 300 = 1, and throughTime 280 leaves 20 seconds on
        // the new countdown.
        int timeDiff = totalSeconds - time; // 上記の差と前終了時の残り時間の差を確認し、差が存在するなら時間経過によって増加したライフ値を加算する。
        if( timeDiff >= 0) {    // ０になった時に加算されていない事があるので＝でも実行する
            // A missing key reads as -1 and the increment brings it to 0 before recoveries are
            // added.
            int life = PreviewLabs.PlayerPrefs.GetInt(Life, LifeMin - 1);    // ライフ読み込み。
            life++;
            int  recoveryNum = timeDiff / HealTime;                          // 回復数計算。
            throughTime = timeDiff % HealTime;                               // 加算しきれなかった秒数を計算。
            life += recoveryNum;
            if( life > LifeMax ) {
                life = LifeMax;
                throughTime = 0;                                             // ライフが上限に達したら、余りの秒数をリセット。
            }
            PreviewLabs.PlayerPrefs.SetInt(Life, life);
            PreviewLabs.PlayerPrefs.Flush ();                                // PlayerPrefsへ保存。
        } else {
            // Example: 200 seconds left at exit and 50 seconds away gives throughTime 300 - 150 =
            // 150, so the countdown resumes at 150.
            throughTime = HealTime - (time - totalSeconds);
        }

        // The countdown uses whole seconds of real time, so it keeps running while Time.timeScale
        // is 0.
        prevTime = (int)Math.Truncate(Time.realtimeSinceStartup);
        while (true) {
            int life = PreviewLabs.PlayerPrefs.GetInt(Life, LifeMin - 1);
            // While life is full, prevTime is moved forward every frame, so a countdown started by
            // a later loss begins from the full 300 seconds.
            if (LifeMax <= life){
                CountDown = false;   // ライフ数が５で、回復を終了するとき。
                time = HealTime;     // カウントダウンを開始するとき。
                throughTime = 0;
                prevTime = (int)Math.Truncate(Time.realtimeSinceStartup);
            } else {
                CountDown = true;
            }

            // ライフ数が最大値である５にならないならカウントダウンを進行。
            if (CountDown == true)  {
                time = HealTime - throughTime - ((int)Math.Truncate(Time.realtimeSinceStartup) - prevTime);
            }

            // ライフ回復時刻を迎えていて且つライフ数が最大数でないならライフ数を一つ増加させる。
            if (CountDown == true && time <= 0) {
                // One point per expiry; the countdown restarts at 300 and any overshoot seconds
                // are dropped.
                life ++;
                PreviewLabs.PlayerPrefs.SetInt (Life, life);
                PreviewLabs.PlayerPrefs.Flush ();            // PlayerPrefsへ保存。
                throughTime = 0;
                time = HealTime;
                prevTime = (int)Math.Truncate(Time.realtimeSinceStartup);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Saves the local date and time together with the seconds left, so the next Start can credit
    /// the time that passed.
    /// </summary>
    private void OnApplicationPause () {
        System.DateTime now = DateTime.Now;
        PreviewLabs.PlayerPrefs.SetInt(Year, now.Year);
        PreviewLabs.PlayerPrefs.SetInt(Month, now.Month);
        PreviewLabs.PlayerPrefs.SetInt(Day, now.Day);
        PreviewLabs.PlayerPrefs.SetInt(Hour, now.Hour);
        PreviewLabs.PlayerPrefs.SetInt(Minute, now.Minute);
        PreviewLabs.PlayerPrefs.SetInt(Second, now.Second);
        PreviewLabs.PlayerPrefs.SetInt (Timer, time);
        PreviewLabs.PlayerPrefs.Flush ();                            // PlayerPrefsへ保存。
    }
}
