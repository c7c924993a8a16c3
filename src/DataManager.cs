/*
 * Holds run-wide game state in one object that survives scene loads: score, combo, play count, the
 * previous item, destroyed item positions, door states and enemy resurrection flags. Other scripts
 * reach it through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour {

    public static DataManager instance;
    public List<DestroyItemPos> destroyItemList;
    public List<DoorStatus> doorStatusList;
    public int scoreMagnification = 2;
    public bool missFlag = false;
    Item.Name beforeItemKey;
    int playCount;
    public int targetScore;
    public int ScoreNum;
    public int comboCount;
    public Dictionary<string, bool> enemyResurrection;

    public Item.Name BeforeItemKey {
        get {
            return beforeItemKey;
        }

        set {
            beforeItemKey = value;
        }
    }

    public int PlayCount {
        get {
            return playCount;
        }

        set {
            playCount = value;
        }
    }

    void Awake() {

        // Only the first instance initializes and registers itself; a later copy leaves the shared
        // instance and its data untouched. The first one also resets scoreMagnification to 1,
        // overriding the field's initial 2.
        if (instance == null) {
            comboCount = 1;
            playCount = 1;
            ScoreNum = 0;
            scoreMagnification = 1;
            destroyItemList = new List<DestroyItemPos>();
            doorStatusList = new List<DoorStatus>();
            enemyResurrection = new Dictionary<string, bool>();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public class DestroyItemPos {
        public int x;
        public int y;
        public float stagePosition;
    }

    public class DoorStatus {

        public int x;
        public int y;
        public float stagePosition;
        public Door.State presentState;
    }
}
