/*
 * Removes score popups that enter its trigger, and when DestroyObject runs, reports the collected
 * objects to the game controller for scoring before destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

// 壊されるオブジェクトの範囲に設置
public class DestroyArea : MonoBehaviour
{
    private const string DestroyObjectMethod = "DestroyObject";

    [SerializeField]
    private GameController gameController;

    private List<GameObject> destroyObjects;

    private bool nyamcoFlag;

    [SerializeField]
    private bool isLeft;

    private Vector2 destroyPosition;

    // Use this for initialization
    void Start()
    {
        destroyObjects = new List<GameObject>();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("DestroyScore"))
        {
            Destroy(c.gameObject);
        }
   
    }

    private void DestroyObject()
    {
        // The score call comes first so destroyObjects.Count still holds the number of objects;
        // isLeft is passed by ref, so the controller can overwrite this serialized flag.
        gameController.EnemyDestroyScore(destroyObjects.Count, nyamcoFlag, destroyPosition.y, ref isLeft);
        nyamcoFlag = false;

        foreach (var destroyObject in destroyObjects)
        {
            Destroy(destroyObject);
        }

        destroyObjects.Clear();
    }
}
