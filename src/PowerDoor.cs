/*
 * A door extends the open/close behaviour with PowerClose, PowerOpen and PowerOpenToClose states
 * and reacts only to Mappy's body. Awake and Start cache the first child's SpriteRenderer and the
 * Animator, raise the door, restore presentState and play its Default trigger. The side comes from
 * the sprite's tag and is copied onto the door's own tag in most states, and ChangeDoorSprite
 * fires that side's trigger for the new state. Opening from PowerClose by contact also spawns a
 * Beam prefab. OnDestroy saves the state into DataManager.instance.doorStatusList keyed by cell
 * and stage x.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerDoor : Door
{
	/// <summary>
	/// Set only when Mappy opens a PowerClose door and cleared once the beam spawns. A PowerOpen
	/// restored in Start, or reached by any other ChangeDoorSprite call, only animates.
	/// </summary>
	bool closeToOpen;

	void Awake()
	{
		sRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		animator.applyRootMotion = true;
	}

	void Start()
	{
		// COLORDOOR.yの値を少し上げる
		Vector2 resetColordoorPosition = transform.position;
		resetColordoorPosition.y += 0.15f;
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
			Character chara = c.transform.parent.GetComponent<Character>();
			// Mappy's transitions: PowerClose always becomes PowerOpen. PowerOpen becomes
			// PowerOpenToClose, and Open becomes Close, only for leftDoor while moving right or
			// rightDoor while moving left. Every other state, including Close and
			// PowerOpenToClose, becomes Open.
			if (presentState == Door.State.PowerClose)				// ドアの状態がPowerCloseの時
			{
				presentState = Door.State.PowerOpen;
				// Must be set before ChangeDoorSprite, which reads it to decide whether to spawn a
				// beam.
				closeToOpen = true;
				ChangeDoorSprite(presentState);
			}
			else if (presentState == Door.State.PowerOpen)			// ドアの状態がPowerOpenの時
			{
				// This tests the door's own tag, which the sprite methods copy from the sprite's
				// tag. In PowerClose at start the tag is left as it was set on the object.
				if (gameObject.CompareTag("leftDoor") && chara.RightDirection() ||
				    gameObject.CompareTag("rightDoor") && chara.LeftDirection())
				{
					presentState = Door.State.PowerOpenToClose;
					ChangeDoorSprite(presentState);
				}
			}
			else if (presentState == Door.State.Open)				// ドアの状態がOpenの時
			{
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
	}

	/// <summary>
	/// Starting animation for a restored state, chosen by the sprite's tag. PowerClose leaves the
	/// door's tag alone, and every other state copies the sprite's side tag onto the door.
	/// PowerOpenToClose starts with the ordinary DefaultClose trigger.
	/// </summary>
	void ChangeInitDoorSprite(Door.State presentState)							// 初期化時用ドアの状態を変更
	{
		switch(presentState)
		{
			case Door.State.PowerClose:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					animator.SetTrigger("DefaultPowerCloseL");
				}
				else if (sRenderer.CompareTag("rightDoor"))
				{
					animator.SetTrigger("DefaultPowerCloseR");
				}
				break;
			}
				
			case Door.State.PowerOpen:
			{
				// One side-independent trigger, as for Open.
				animator.SetTrigger("DefaultPowerOpen");
				//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
				if (sRenderer.CompareTag("leftDoor"))
				{
					gameObject.tag = "leftDoor";
				}
				else if (sRenderer.CompareTag("rightDoor"))
				{
					gameObject.tag = "rightDoor";
				}
				break;
			}

			case Door.State.PowerOpenToClose:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "leftDoor";
					animator.SetTrigger("DefaultCloseL");
				}
				else if (sRenderer.CompareTag("rightDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "rightDoor";
					animator.SetTrigger("DefaultCloseR");
				}
				break;
			}
				
			case Door.State.Open:
			{
				animator.SetTrigger("DefaultOpen");
				//タグは開く方のタグに変更
				if (sRenderer.CompareTag("leftDoor"))
				{
					gameObject.tag = "leftDoor";
				}
				else if (sRenderer.CompareTag("rightDoor"))
				{
					gameObject.tag = "rightDoor";
				}
				break;
			}
			
			case Door.State.Close:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "leftDoor";
					animator.SetTrigger("DefaultCloseL");
				}	
				else if (sRenderer.CompareTag("rightDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "rightDoor";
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
			case Door.State.PowerOpen:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "leftDoor";
					animator.SetTrigger("PowerOpenL");	
					// アニメーション終了時以外
					if (closeToOpen)
					{
						// 光線の作成
						GameObject beam = Instantiate(Resources.Load("Prefabs/Beam"), 
							                  sRenderer.transform.position, Quaternion.identity) as GameObject;
						Vector3 beamScale = beam.transform.localScale;
						// Left doors give the beam an x scale of 1 and right doors -1, so the two
						// sides point it in opposite directions.
						beamScale.x = 1;								// 向きを左にする
						beam.transform.localScale = beamScale;	
						beam.transform.position = sRenderer.transform.position;
						beam.GetComponent<Beam>().isRadiationing = true;
						// Cleared so that later PowerOpen calls do not spawn more beams.
						closeToOpen = false;
					}
				}	
				else if (sRenderer.CompareTag("rightDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "rightDoor";
					animator.SetTrigger("PowerOpenR");
					// アニメーション終了時以外
					if (closeToOpen)
					{
						// 光線の作成
						GameObject beam = Instantiate(Resources.Load("Prefabs/Beam"), 
							                  sRenderer.transform.position, Quaternion.identity) as GameObject;
						Vector3 beamScale = beam.transform.localScale;
						beamScale.x = -1;								// 向きを左にする
						beam.transform.localScale = beamScale;	
						beam.transform.position = sRenderer.transform.position;
						beam.GetComponent<Beam>().isRadiationing = true;
						closeToOpen = false;
					}
				}
				break;
			}
			
			case Door.State.PowerOpenToClose:
			{
				// Only the animator is triggered here; the door's tag is kept.
				if (sRenderer.CompareTag("leftDoor"))
				{
					animator.SetTrigger("PowerCloseL");
				}	
				else if (sRenderer.CompareTag("rightDoor"))
				{
					animator.SetTrigger("PowerCloseR");
				}
				break;
			}
				
			case Door.State.Open:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					//タグは開く方のタグに変更
					gameObject.tag = "leftDoor";
					animator.SetTrigger("OpenL");
				}	
				else if (sRenderer.CompareTag("rightDoor"))
				{
					//タグは開く方のタグに変更
					gameObject.tag = "rightDoor";
					animator.SetTrigger("OpenR");
				}
				break;
			}
			
			case Door.State.Close:
			{
				if (sRenderer.CompareTag("leftDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "leftDoor";
					animator.SetTrigger("CloseL");
				}	
				else if (sRenderer.CompareTag("rightDoor"))
				{
					//アニメーション中は、Colordoorは常に通り抜ける。タグは開く方のタグに変更
					gameObject.tag = "rightDoor";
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
			if (presentDoorState.x == doorState.x && presentDoorState.y == doorState.y && presentDoorState.stagePosition == doorState.stagePosition)
			{
				doorState.presentState = presentDoorState.presentState;
				enrollCheck = false;
			}
		}

		return enrollCheck;
	}
		
	/// <summary>
	/// Shifts the sprite by OpenAnimTrans, left for leftDoor and right for rightDoor.
	/// OpenToCloseTransition below undoes this exactly; the side comes from the sprite's tag.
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
