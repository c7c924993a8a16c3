/*
 * A stage-edge trigger decides how a character leaves the edge. It acts when the character's tag
 * parses to Character.Name and the character is on the Mappy, Mewkies_Normal or Nyamco_Normal
 * layer. If the floor cell it heads for is occupied, first-being or flashing, the character goes
 * back to Walk on the Normal layer. Otherwise SetJumpOff receives the cached stage x and a signed
 * step, and the character switches to JumpOff on the Jump layer. The step is ±1 when heading
 * inward onto an empty cell and ±2 for the outer jump. A first-being wall cell one row index lower
 * cancels the ±2 jump.
 */
using UnityEngine;

public class ParabolaTrigger : MonoBehaviour
{

	/// <summary>
	/// Column indexes into the 4-wide wallTable for the two outer walls; LeftWall also serves as
	/// floor column 0.
	/// </summary>
	const int LeftWall = 0;
	const int RightWall = 3;

	[SerializeField]
	Stage stage;
	float stagePosition;

	void Start()
	{
		// Cached once, so a stage moved after Start still passes its starting x to SetJumpOff.
		stagePosition = stage.transform.position.x;
	}

	void OnTriggerEnter2D (Collider2D c)
	{
		if (EnumCommon.TryParse(c.gameObject.tag, out Character.Name charaName))
		{
			// Characters on any other layer are ignored.
			if (c.gameObject.layer != LayerMask.NameToLayer("Mappy") &&
			    c.gameObject.layer != LayerMask.NameToLayer("Mewkies_Normal") &&
			    c.gameObject.layer != LayerMask.NameToLayer("Nyamco_Normal"))
			{
				return;
			}

			// The Character is read from the entering collider's own object.
			Character character = c.GetComponent<Character>();
			ChangeCharaState(character, charaName);
		}
	}

	void CheckFallen(Character character)															// Mappyが落ちるか確認する用
	{
		// This method checks the floor cell one column inward of the edge cell for the direction
		// of travel. For example, on a LeftParabola moving left, floorX is 0, so column 1 is
		// tested. If that cell is not being, not first-being and not flashing and the row is not
		// 5, the character switches to Updown on the Jump layer.
		int floorX = -1;

		if (gameObject.CompareTag("LeftParabola"))
		{
			if (character.LeftDirection())
			{
				floorX = LeftWall;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5 &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsBeing &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsFirstBeing &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsFlashing)
				{
					character.ChangeState (character.charaStateFactory.Updown);
					character.ChangeLayer (Character.Layer.Jump);
				}
			}

			else if (character.RightDirection())
			{
				floorX = 1;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5 &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsBeing &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsFirstBeing &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsFlashing)
				{
					character.ChangeState (character.charaStateFactory.Updown);
					character.ChangeLayer (Character.Layer.Jump);
				}
			}
		}


		else if (gameObject.CompareTag("RightParabola"))
		{
			if (character.LeftDirection())
			{
				floorX = 4;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5 &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsBeing &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsFirstBeing &&
				    !stage.floorTable[floorX + 1, character.floorYPosition].IsFlashing)
				{
					character.ChangeState (character.charaStateFactory.Updown);
					character.ChangeLayer (Character.Layer.Jump);
				}
			}

			else if (character.RightDirection())
			{
				floorX = 3;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5 &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsBeing &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsFirstBeing &&
				    !stage.floorTable[floorX - 1, character.floorYPosition].IsFlashing)
				{
					character.ChangeState (character.charaStateFactory.Updown);
					character.ChangeLayer (Character.Layer.Jump);
				}
			}
		}
	}

	/// <summary>
	/// Reads floorTable[floorX, floorYPosition]; floorX is 0 or 1 on the left edge and 3 or 4 on the
	/// right, so all stay within the 5-wide grid.
	/// </summary>
	void ChangeCharaState(Character character, Character.Name charaName)							// 主人公属性変更用
	{
		int parabolaKind = -1;
		int floorX = -1;
		int changeSign = 0;

		if (gameObject.CompareTag("LeftParabola"))
		{
			// parabolaKind picks the wallTable column that is checked before the ±2 jump.
			parabolaKind = LeftWall;

			if (character.LeftDirection())
			{
				floorX = LeftWall;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5)
				{
					// An occupied, first-being or flashing cell sets the character back to Walk on
					// the Normal layer and ends the handling.
					if (stage.floorTable[floorX, character.floorYPosition].IsBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFirstBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFlashing)
					{
						character.ChangeState(character.charaStateFactory.Walk);
						character.ChangeLayer(Character.Layer.Normal);
						return;
					}
				}
			}

			else if (character.RightDirection())
			{
				floorX = 1;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5)
				{
					if (stage.floorTable[floorX, character.floorYPosition].IsBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFirstBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFlashing)
					{
						character.ChangeState(character.charaStateFactory.Walk);
						character.ChangeLayer(Character.Layer.Normal);
						return;
					}

					// Heading right from the left edge onto an empty column-1 cell gives a step of
					// -1.
					changeSign = -1;
					character.charaStateFactory.SetJumpOff( stagePosition, changeSign );
					character.ChangeState(character.charaStateFactory.JumpOff);
					character.ChangeLayer(Character.Layer.Jump);
					return;
				}
			}
		}


		else if (gameObject.CompareTag("RightParabola"))
		{
			parabolaKind = RightWall;
			if (character.RightDirection())
			{
				floorX = 4;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5)
				{
					if (stage.floorTable[floorX, character.floorYPosition].IsBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFirstBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFlashing)
					{
						character.ChangeState(character.charaStateFactory.Walk);
						character.ChangeLayer(Character.Layer.Normal);
						return;
					}
				}
			}

			else if (character.LeftDirection())
			{
				floorX = 3;
				// 最下段以外で鳩を持っていない場合は、UP & DOWNステータス、Jump属性に変わる
				if (character.floorYPosition != 5)
				{
					if (stage.floorTable[floorX, character.floorYPosition].IsBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFirstBeing ||
					    stage.floorTable[floorX, character.floorYPosition].IsFlashing)
					{
						character.ChangeState(character.charaStateFactory.Walk);
						character.ChangeLayer(Character.Layer.Normal);
						return;
					}

					// The mirror case at the right edge, heading left onto column 3, gives +1.
					changeSign = 1;
					character.charaStateFactory.SetJumpOff( stagePosition, changeSign );
					character.ChangeState(character.charaStateFactory.JumpOff);
					character.ChangeLayer(Character.Layer.Jump);
					return;
				}
			}
		}

		// すり抜けフラグがOnなら、ParabolaTriggerをすり抜けない
		int checkCell = character.floorYPosition - 1;
		if (character.floorYPosition != 0 && stage.wallTable[parabolaKind, checkCell].IsFirstBeing)
		{
			return;
		}

		// All three named characters share one branch, with a step of +2 when moving right and -2
		// otherwise. Any other name leaves the state unchanged.
		switch (charaName)
		{
			case Character.Name.Mappy:
			case Character.Name.Mewkies:
			case Character.Name.Nyamco:
			{
				if (character.RightDirection())
				{
					changeSign = 2;
				}
				else
				{
					changeSign = -2;
				}
				character.charaStateFactory.SetJumpOff( stagePosition, changeSign );
				character.ChangeState(character.charaStateFactory.JumpOff);
				character.ChangeLayer(Character.Layer.Jump);
				break;
			}
		}
	}
}
