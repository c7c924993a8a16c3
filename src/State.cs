/*
 * Base for character states: the owner calls Move repeatedly with itself, and each subclass moves
 * or animates it there. GetStateName returns the state's name string.
 */
using UnityEngine;

public abstract class State : MonoBehaviour
{
    public enum Name
    {
        Jump,
        UpDown,
        Walk
    }

    public bool setAnimate;

    //キャラクターの動きを決めるメソッド
    public abstract void Move(Character character);

    //キャラクターのステート名を取得ためのメソッド
    public abstract string GetStateName();
}
