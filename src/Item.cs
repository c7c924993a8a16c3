/*
 * Each item takes its kind from its GameObject tag in Awake and adds one to a static per-kind
 * count that every item shares. Every frame it compares its kind with BeforeItemKey, read from
 * TutorialController during the tutorial and from DataManager.instance otherwise, and fires the
 * Flashing or Default animator trigger only when that match changes. While a collider tagged Mappy
 * or Nyamco overlaps it, it sends that object ItemCollisionEnter with itself as the argument.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BoxCollider2D))]

public class Item : MonoBehaviour
{
	const string callEnterMethod = "ItemCollisionEnter";
	const string FoundNyamco = "RedirectedFoundNyamco";	// Nyamcoが見つかった時のメソッド名.
	const string ItemDefaultAnim = "Default";				// Itemのデフォルトアニメーション
	const string ItemFlashingAnim = "Flashing";				// Itemの点滅アニメーション
	public Nyamco nyamco;                                   // Nyamco格納用.
	public bool isBeingNyamco;                              // 被発見状態変数.
	bool isFlashing;										// 点滅状態変数
	public enum Name										// アイテムの種類
	{
		BoomBox,
		Television,
		PC,
		Picture,
		CashBox,
		None
	}

	public Name myName;

	/// <summary>
	/// Static, so one table serves every Item and is not reset here. It must already hold a key for
	/// each counted kind, because incrementing through the indexer throws on a missing key.
	/// </summary>
	public static Dictionary<Name, int> itemCountForScore;	// スコア代入用辞書

	void Awake()
	{
		// Tagを文字列で取得してEnum命名に変換して、変換成功ならtrueでmyNameに代入し、Itemのカウントを行う。
		if (EnumCommon.TryParse(gameObject.tag, out myName))
		{
			// Name.None can parse from a tag but matches no case, so such an item is never
			// counted.
			switch (myName)
			{
				// 発見したItem名
				case Item.Name.BoomBox:
				{
					myName = Name.BoomBox;
					itemCountForScore[myName]++;
				}
				break;
				case Item.Name.Television:
				{
					myName = Name.Television;
					itemCountForScore[myName]++;
				}
				break;
				case Item.Name.PC:
				{
					myName = Name.PC;
					itemCountForScore[myName]++;	
				}
				break;
				case Item.Name.Picture:
				{
					myName = Name.Picture;
					itemCountForScore[myName]++;
				}
				break;
				case Item.Name.CashBox:
				{
					myName = Name.CashBox;
					itemCountForScore[myName]++;
				}
				break;
			}
		}
	}

	void Update()
	{
		if (TutorialController.tutorialFlag)	// チュートリアルの時は、TutorialController.BeforeItemKeyを参照する
		{
			// isFlashing records the last trigger sent, so each trigger fires once per change
			// rather than every frame. For example, when the key moves from PC to CashBox, the PC
			// item sends Default and the CashBox item sends Flashing.
			if (TutorialController.BeforeItemKey == myName && isFlashing == false)
			{
				isFlashing = true;
				GetComponent<Animator>().SetTrigger (ItemFlashingAnim);
			}
			else if (TutorialController.BeforeItemKey != myName && isFlashing == true)
			{
				isFlashing = false;
				GetComponent<Animator>().SetTrigger (ItemDefaultAnim);
			}
		}
		else	// チュートリアル以外の時はDataManager.instance.BeforeItemKeyを参照する
		{
			if (DataManager.instance == null)
			{
				// With no DataManager instance, the flashing state is left as it is.
				return;
			}
			
			if (DataManager.instance.BeforeItemKey == myName && isFlashing == false)
			{
				isFlashing = true;
				GetComponent<Animator>().SetTrigger (ItemFlashingAnim);
			}
			else if (DataManager.instance.BeforeItemKey != myName && isFlashing == true)
			{
				isFlashing = false;
				GetComponent<Animator>().SetTrigger (ItemDefaultAnim);
			}	
		}
	}

	void OnTriggerEnter2D (Collider2D c)									// 接触時に呼ぶ処理内容.
	{
		if (c.gameObject.CompareTag("Mappy"))
		{
			c.gameObject.SendMessage(	callEnterMethod, this);				// MappyのItemCollisionEnter()を呼ぶ
		}

		else if (c.gameObject.CompareTag("Nyamco"))
		{
			c.gameObject.SendMessage(	callEnterMethod, this);				// NyamcoのItemCollisionEnter()を呼ぶ
		}
	}

	void OnTriggerStay2D (Collider2D c)										// 接触時に呼ぶ処理内容.
	{
		// This runs on every physics step of an overlap, so the receiver gets the message
		// repeatedly, not just once on entry.
		if (c.gameObject.CompareTag("Mappy"))
		{
			c.gameObject.SendMessage(	callEnterMethod, this);				// MappyのItemCollisionEnter()を呼ぶ
		}

		else if (c.gameObject.CompareTag("Nyamco"))
		{
			c.gameObject.SendMessage(	callEnterMethod, this);				// NyamcoのItemCollisionEnter()を呼ぶ
		}
	}
}
