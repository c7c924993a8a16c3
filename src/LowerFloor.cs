/*
 * Requires a BoxCollider2D and holds the names of an enter and an exit message, but its collision
 * handler has an empty body.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]

public class LowerFloor : MonoBehaviour
{
	string callEnterMethod = "RedirectedLowerFloorCollisionEnter";	// あたった時に呼ばせる文字列（ほかのメソッド）の宣言
	string callExitMethod = "RedirectedLowerFloorCollisionExit";	// あたった時に呼ばせる文字列（ほかのメソッド）の宣言

	void OnCollisionEnter2D (Collision2D c)
	{
	}
}
