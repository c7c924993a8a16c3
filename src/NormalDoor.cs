/*
 * A two-state door opens or closes when a character's body collider touches it, and it drives
 * Animator triggers chosen by its leftDoor or rightDoor tag. Start restores presentState from
 * prevPresentState and plays the matching Default trigger. OnTriggerEnter2D then flips the state
 * and calls ChangeDoorSprite. When destroyed, the door writes its state into
 * DataManager.instance.doorStatusList, keyed by its cell's X and Y and its stage's x position. It
 * updates an existing entry or adds a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalDoor : Door
{
	GameObject doorSprite;

	void Awake()
	{
		// The sprite must sit on the first child; the transition methods below move that child,
		// not the door itself.
		sRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		animator.applyRootMotion = true;
	}

	void Start()
	{
		// COLORDOOR.yの値を少し上げる
		Vector2 resetColordoorPosition = transform.position;
		resetColordoorPosition.y += 0.15f;
		// Only the door's own transform is raised. startPosition is read from the parent, so the
		// 0.15 offset does not change it.
		transform.position = resetColordoorPosition;
		// ドアの初期位置を取得する
		startPosition = transform.parent.position;
		// ドアの初期ステータスを取得する
		presentState = prevPresentState;
		// ドアの初期化状態を変更する
		ChangeInitDoorSprite(presentState);
	}

	void OnTriggerEnter2D (Collider2D c)
	{
		if(c.gameObject.CompareTag("MappyBody"))	// Mappyが接触した場合
		{	
			// The body collider is a child of the Character, so the Character is looked up on the
			// parent.
			Character chara = c.transform.parent.GetComponent<Character>();
			if (presentState == Door.State.Open)	// ドアの状態がOpenの時
			{
				// Mappy closes an open door only for leftDoor while moving right or rightDoor
				// while moving left. A closed door opens on any Mappy contact.
				if (gameObject.CompareTag("leftDoor") && chara.RightDirection() ||
				    gameObject.CompareTag("rightDoor") && chara.LeftDirection())
				{
					presentState = Door.State.Close;
					ChangeDoorSprite(presentState);
				}	
			}
			else	// ドアの状態がCloseの時
			{
				presentState = Door.State.Open;		// ドアの状態をOpenに変更
				ChangeDoorSprite(presentState);		// スプライト変更
			}
		}
		
		else if (c.gameObject.CompareTag("MewkiesBody") || c.gameObject.CompareTag("NyamcoBody"))	// MewkiesかNyamcoが当たった時
		{
			Character chara = c.transform.parent.GetComponent<Character>();
			// Mewkies and Nyamco can only open a closed door, and only with the opposite pairing
			// to Mappy's (leftDoor while moving left, rightDoor while moving right). They never
			// close one.
			if (presentState == Door.State.Close)											// ドアの状態がCloseの時
			{
				if (gameObject.CompareTag("leftDoor") && chara.LeftDirection() ||
				    gameObject.CompareTag("rightDoor") && chara.RightDirection())
				{
					presentState = Door.State.Open;										//ドアの状態をOpenに変更
					ChangeDoorSprite(presentState);										//スプライトを変更
				}
			}
		}
	}

	/// <summary>
	/// The parameter shadows the field. Open uses one side-independent trigger, while Close picks
	/// its side by tag; a door with neither tag gets no trigger.
	/// </summary>
	void ChangeInitDoorSprite(Door.State presentState)							// 初期化時用ドアの状態を変更
	{
		switch(presentState)
		{
			case Door.State.Open:
			{
				animator.SetTrigger("DefaultOpen");
				break;
			}
			
			case Door.State.Close:
			{
				if (gameObject.CompareTag("leftDoor"))
				{
					animator.SetTrigger("DefaultCloseL");
				}	
				else if (gameObject.CompareTag("rightDoor"))
				{
					animator.SetTrigger("DefaultCloseR");
				}
				break;
			}
		}
	}

	public override void ChangeDoorSprite(Door.State presentState)				//ドアの状態を変更
	{
		switch(presentState)
		{
			case Door.State.Open:
			{
				if (gameObject.CompareTag("leftDoor"))
				{
					animator.SetTrigger("OpenL");
				}	
				else if (gameObject.CompareTag("rightDoor"))
				{
					animator.SetTrigger("OpenR");
				}
				break;
			}
			
			case Door.State.Close:
			{
				if (gameObject.CompareTag("leftDoor"))
				{
					animator.SetTrigger("CloseL");
				}	
				else if (gameObject.CompareTag("rightDoor"))
				{
					animator.SetTrigger("CloseR");
				}
				break;
			}
		}
	}

	void OnDestroy()
	{
		// ドアの状態を保存
		DataManager.DoorStatus enrolldoorState = new DataManager.DoorStatus();
		// セルの状態を取得する
		Cell cell = transform.parent.GetComponent<Cell>();
		enrolldoorState.x = cell.X;
		enrolldoorState.y = cell.Y;
		enrolldoorState.stagePosition = cell.stage.transform.position.x;
		enrolldoorState.presentState = presentState;
		// リストへの登録
		if (DataManager.instance != null && CheckDoorStateEnroll(enrolldoorState))
		{
			DataManager.instance.doorStatusList.Add(enrolldoorState);
		}
	}

	bool CheckDoorStateEnroll(DataManager.DoorStatus presentDoorState)
	{
		bool enrollCheck = true;

		foreach (DataManager.DoorStatus doorState in DataManager.instance.doorStatusList)
		{
			// Stage position is compared with exact float equality, so an entry matches only if
			// its stage was at exactly the same x.
			if (presentDoorState.x == doorState.x && presentDoorState.y == doorState.y && presentDoorState.stagePosition == doorState.stagePosition)
			{
				doorState.presentState = presentDoorState.presentState;
				enrollCheck = false;
			}
		}

		return enrollCheck;
	}
		
	/// <summary>
	/// Opening moves a leftDoor sprite left and a rightDoor sprite right by OpenAnimTrans.
	/// OpenToCloseTransition applies the exact reverse, so one call of each returns the sprite to
	/// its start. The side is read from the sprite's tag, not the door's.
	/// </summary>
	void CloseToOpenTransition()
	{
		if (sRenderer.CompareTag("leftDoor"))
		{	
			// スプライトをずらす。（左にずれるイメージ）
			Vector2 resetSpritePosition = transform.GetChild(0).transform.position;
			resetSpritePosition.x -= OpenAnimTrans;
			transform.GetChild(0).transform.position = resetSpritePosition;
		}

		else if (sRenderer.CompareTag("rightDoor"))
		{	
			// スプライトをずらす。（右にずれるイメージ）
			Vector2 resetSpritePosition = transform.GetChild(0).transform.position;
			resetSpritePosition.x += OpenAnimTrans;										 
			transform.GetChild(0).transform.position = resetSpritePosition;
		}
	}
		
	void OpenToCloseTransition()
	{
		if (sRenderer.CompareTag("leftDoor"))
		{	
			// スプライトをずらす。（左にずれるイメージ）
			Vector2 resetSpritePosition = transform.GetChild(0).transform.position;
			resetSpritePosition.x += OpenAnimTrans;										 
			transform.GetChild(0).transform.position = resetSpritePosition;
		}

		else if (sRenderer.CompareTag("rightDoor"))
		{	
			// スプライトをずらす。（右にずれるイメージ）
			Vector2 resetSpritePosition = transform.GetChild(0).transform.position;
			resetSpritePosition.x -= OpenAnimTrans;										 
			transform.GetChild(0).transform.position = resetSpritePosition;
		}
	}
}
