/*
 * Requires a BoxCollider2D and stores a message name, but its collision-enter handler has an empty
 * body.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]

public class MostWall : MonoBehaviour
{
	string callEnterMethod = "RedirectedMostWallCollisionEnter";	// あたった時に呼ばせる文字列（ほかのメソッド）の宣言

	void OnCollisionEnter2D (Collision2D c)
	{
	}
}
