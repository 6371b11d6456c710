using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the level in play from levelData.tileData, as the editor's BuildLevel does: the same
/// tile codes, stack positions and packed actors (player 5xx, robot +-6xx, coin 11xx), each piece
/// at (4x, 7y) under the name the game's scripts compare.
/// </summary>
[System.Serializable]
public class levelManager : MonoBehaviour
{
	public GameObject playerObject;
	public GameObject robotObject;
	public GameObject floorObject;
	public GameObject gapObject;
	public GameObject ladderObject;
	public GameObject ladderHalfObject;
	public GameObject poleHalfObject;
	public GameObject floorPoleObject;
	public GameObject poleMidwayObject;
	public GameObject poleBottomObject;
	public GameObject poleGapObject;
	public GameObject poleGapTopObject;
	public GameObject tubeObject;
	public GameObject tubeBottomObject;
	public GameObject tubeTopObject;
	public GameObject crateObject;
	public GameObject computerObject;
	public GameObject floorTubeObject;
	public GameObject tubeBaseObject;
	public GameObject tubeBaseUpperObject;
	public GameObject sideLeftObject;
	public GameObject sideRightObject;
	public GameObject colorIndicatorObject;
	public GameObject crateCageObject;
	public GameObject wallObject;
	public GameObject coinObject;
	public GameObject triggerObject;
	public GameObject floorTriggerObject;
	public GameObject hidingObject;
	public GameObject zapperObject;
	public GameObject doorObject;
	public GameObject floorDoorObject;
	public GameObject crusherObject;
	public GameObject floorCrusherObject;
	public GameObject meteorObject;
	public GameObject treadmillObject;
	public GameObject floorTreadmillObject;
	public GameObject cradleObject;
	public GameObject transporterObject;
	public GameObject powerUpObject;

	public GameObject player;
	public gc gc;

	private int unused = 0;
	private int floor = 1;
	private int ladder = 2;
	private int pole = 3;
	private int tube = 4;
	private int playerTile = 5;
	private int robot = 6;
	private int computer = 7;
	private int crateCage = 9;
	private int wall = 10;
	private int coin = 11;
	private int hiding = 12;
	private int trigger = 13;
	private int zapper = 14;
	private int door = 15;
	private int crusher = 16;
	private int meteor = 17;
	private int treadmill = 18;
	private int cradle = 19;
	private int transporter = 20;
	private int armCrate = 21;
	private int robotToCrate = 27;

	// Stack positions in slot 2, as in the editor.
	private const int ladderBottom = -1;
	private const int ladderMidway = 0;
	private const int ladderTop = 1;
	private const int ladderSingle = 2;

	/// <summary>
	/// The whole build runs before the first yield, so gc.Start's ActivatePlayer, called right
	/// after this starts, finds the player.
	/// </summary>
	public virtual IEnumerator BuildLevel()
	{
		gc = (gc)GameObject.Find("gameController").GetComponent("gc");
		gc.coins = 0;
		gc.coinsCollected = 0;
		gc.cratesToLock = 0;
		gc.cratesLocked = 0;
		gc.totalRobots = 0;
		gc.totalTransporters = 0;
		for (int x = 0; x < gc.totalX; x++)
		{
			for (int y = 0; y < gc.totalY; y++)
			{
				// The hundreds carry the actor and the sign a robot's facing: -601 is a robot
				// facing left on floor. A bare 5, 6 or 11 is that actor on floor.
				int cell = levelData.tileData[x, y, 0];
				int actor = Mathf.Abs(cell) / 100;
				int baseTile = Mathf.Abs(cell) - actor * 100;
				if (actor == unused && (baseTile == playerTile || baseTile == robot || baseTile == coin))
				{
					actor = baseTile;
					baseTile = floor;
				}
				gc.tileData[x, y, 0] = baseTile;
				for (int n = 1; n < 5; n++)
				{
					gc.tileData[x, y, n] = levelData.tileData[x, y, n];
				}
				if (baseTile != unused)
				{
					AddTile(baseTile, x, y);
				}
				if (actor != unused)
				{
					AddActor(actor, cell, x, y);
				}
				// Slot 4 from 10 to 18 is a crate of colour slot 4 - 10 resting on the cell.
				if (gc.tileData[x, y, 4] / 10 == 1)
				{
					GameObject crateGroup = (GameObject)Instantiate(crateObject, new Vector3(4 * x, 7 * y, -3), Quaternion.identity);
					crateGroup.name = "crateGroup";
					crateGroup.BroadcastMessage("UpdateColor", gc.tileData[x, y, 4] - 10);
				}
			}
		}
		yield break;
	}

	public virtual GameObject AddPiece(GameObject prefab, int x, int y, string pieceName)
	{
		GameObject piece = (GameObject)Instantiate(prefab, new Vector3(4 * x, 7 * y, 0), Quaternion.identity);
		piece.name = pieceName;
		return piece;
	}

	/// <summary>
	/// Builds one cell's base tile; gc.tileObject keeps the cell's device piece, the one gc and
	/// the player send their messages to.
	/// </summary>
	public virtual void AddTile(int tile, int x, int y)
	{
		int stack = gc.tileData[x, y, 2];
		int state = gc.tileData[x, y, 3];
		GameObject piece = null;
		if (tile == floor)
		{
			piece = AddPiece(floorObject, x, y, "floor");
		}
		else if (tile == ladder)
		{
			// A ladder's foot stands on "floorLadder", where a climb down ends.
			AddPiece(stack == ladderTop || stack == ladderMidway ? gapObject : floorObject, x, y, stack == ladderTop || stack == ladderMidway ? "gap" : "floorLadder");
			piece = stack == ladderTop || stack == ladderSingle ? AddPiece(ladderHalfObject, x, y, "ladderHalf") : AddPiece(ladderObject, x, y, "ladder");
		}
		else if (tile == pole)
		{
			if (stack == ladderTop)
			{
				AddPiece(poleGapTopObject, x, y, "poleGapTop");
				piece = AddPiece(poleHalfObject, x, y, "poleHalf");
			}
			else if (stack == ladderMidway)
			{
				AddPiece(poleGapObject, x, y, "poleGap");
				piece = AddPiece(poleMidwayObject, x, y, "poleMidway");
			}
			else
			{
				AddPiece(floorPoleObject, x, y, "floorPole");
				piece = stack == ladderBottom ? AddPiece(poleBottomObject, x, y, "poleBottom") : AddPiece(poleHalfObject, x, y, "poleHalf");
			}
			if (state == 1 || state == -1)
			{
				piece.SendMessage("SetDirection", state);
			}
		}
		else if (tile == tube)
		{
			if (stack == ladderTop)
			{
				AddPiece(gapObject, x, y, "gap");
				piece = AddPiece(tubeTopObject, x, y, "tubeTop");
				AddPiece(tubeBaseUpperObject, x, y, "tubeBaseUpper");
			}
			else if (stack == ladderMidway)
			{
				AddPiece(gapObject, x, y, "gap");
				piece = AddPiece(tubeObject, x, y, "tube");
			}
			else
			{
				AddPiece(floorTubeObject, x, y, "floorTube");
				piece = stack == ladderBottom ? AddPiece(tubeBottomObject, x, y, "tubeBottom") : AddPiece(tubeObject, x, y, "tubeTop");
				AddPiece(tubeBaseObject, x, y, "tubeBase");
				if (stack == ladderSingle)
				{
					AddPiece(tubeBaseUpperObject, x, y, "tubeBaseUpper");
				}
			}
			// A single tube reports itself as midway, as in the editor.
			piece.SendMessage("SetPosition", stack == ladderSingle ? ladderMidway : stack);
			piece.SendMessage("SetDirection", state);
		}
		else if (tile == computer)
		{
			AddPiece(floorObject, x, y, "floor");
			piece = AddPiece(computerObject, x, y, "computer");
			((computer)piece.GetComponent("computer")).UpdateScreenColor(gc.tileData[x, y, 1]);
		}
		else if (tile == crateCage)
		{
			if (stack == ladderBottom)
			{
				AddPiece(floorTubeObject, x, y, "floorTube");
				tubeBeam beam = (tubeBeam)AddPiece(tubeObject, x, y, "tubeBottom").GetComponent("tubeBeam");
				beam.direction = state;
				AddPiece(tubeBaseObject, x, y, "tubeBase");
			}
			else
			{
				AddPiece(floorObject, x, y, "floor");
			}
			// The holder's name carries its colour, for example "crateCage3".
			piece = AddPiece(crateCageObject, x, y, "crateCage" + gc.tileData[x, y, 1]);
			((crateArms)piece.GetComponent("crateArms")).UpdateColor(gc.tileData[x, y, 1]);
			gc.cratesToLock++;
		}
		else if (tile == meteor)
		{
			// A meteor hangs 2.5 above the row line, with no floor and no edges.
			piece = AddPiece(meteorObject, x, y, "meteor");
			piece.transform.position = new Vector3(4 * x, 2.5f + 7 * y, 0);
			piece.SendMessage("ChangeDirection", state == 1 ? 1 : -1);
		}
		else
		{
			AddPiece(tile == trigger ? floorTriggerObject : tile == door ? floorDoorObject : tile == crusher ? floorCrusherObject : tile == treadmill ? floorTreadmillObject : floorObject, x, y,
				tile == trigger ? "floorTrigger" : tile == door ? "floorDoor" : tile == crusher ? "floorCrusher" : tile == treadmill ? "floorTreadmill" : "floor");
			if (tile == wall) piece = AddPiece(wallObject, x, y, "wall");
			if (tile == hiding) piece = AddPiece(hidingObject, x, y, "hiding");
			if (tile == trigger)
			{
				piece = AddPiece(triggerObject, x, y, "trigger");
				piece.SendMessage(state == 1 ? "TurnOnFlicker" : "TurnOffFlicker");
			}
			if (tile == zapper)
			{
				piece = AddPiece(zapperObject, x, y, "zapper");
				piece.SendMessage(state == 1 ? "TurnOn" : "TurnOff");
			}
			if (tile == door)
			{
				piece = AddPiece(doorObject, x, y, "door");
				piece.SendMessage(state == 1 ? "CloseDoor" : "OpenDoor");
			}
			if (tile == crusher)
			{
				piece = AddPiece(crusherObject, x, y, "crusher");
				piece.transform.eulerAngles = new Vector3(0, 180, 0);
				piece.SendMessage(state == 1 ? "CrushNow" : "StopCrusher");
			}
			if (tile == treadmill)
			{
				piece = AddPiece(treadmillObject, x, y, "treadmill");
				piece.SendMessage("ReverseDirection", state);
			}
			if (tile == cradle)
			{
				// The cradle holds a robot playing its idle, as in the editor; it is the cell's
				// piece, so gc's LaunchRobot sets it walking.
				piece = AddPiece(robotObject, x, y, "robot");
				piece.animation.Play("cradleIdle");
				piece.transform.parent = gc.robotGroup.transform;
				gc.totalRobots++;
				AddPiece(cradleObject, x, y, "cradle");
			}
			if (tile == transporter)
			{
				piece = AddPiece(transporterObject, x, y, "transporter");
				gc.transporterList[gc.totalTransporters] = piece;
				gc.totalTransporters++;
			}
			if (tile >= armCrate && tile <= robotToCrate)
			{
				piece = AddPiece(powerUpObject, x, y, "powerUp");
				piece.SendMessage("SelectScreen", tile - armCrate);
			}
		}
		gc.tileObject[x, y] = piece;
		AddColorIndicator(tile, x, y);
		if (tile != meteor)
		{
			AddEdges(x, y);
		}
	}

	/// <summary>
	/// Devices from trigger to cradle, and the bottom or single piece of a coloured pole or tube,
	/// show their colour group with an indicator under "colorIndicatorGroup".
	/// </summary>
	public virtual void AddColorIndicator(int tile, int x, int y)
	{
		int stack = gc.tileData[x, y, 2];
		bool column = (tile == pole || tile == tube) && (stack == ladderBottom || stack == ladderSingle);
		if (gc.tileData[x, y, 1] != -1 && (column || (tile > hiding && tile < transporter)))
		{
			GameObject indicator = (GameObject)Instantiate(colorIndicatorObject, new Vector3(4 * x, (7 * y) + 0.3f, 0), Quaternion.identity);
			indicator.transform.parent = gc.colorIndicatorGroup.transform;
			((colorIndicator)indicator.GetComponent("colorIndicator")).UpdateColor(gc.tileData[x, y, 1]);
		}
	}

	/// <summary>
	/// A side edge is drawn at the grid border or next to an empty or meteor cell: the player stops
	/// at "floorSideLeft" and "floorSideRight".
	/// </summary>
	public virtual void AddEdges(int x, int y)
	{
		if (x == 0 || levelData.tileData[x - 1, y, 0] == unused || levelData.tileData[x - 1, y, 0] == meteor)
		{
			AddPiece(sideLeftObject, x, y, "floorSideLeft");
		}
		if (x == gc.totalX - 1 || levelData.tileData[x + 1, y, 0] == unused || levelData.tileData[x + 1, y, 0] == meteor)
		{
			AddPiece(sideRightObject, x, y, "floorSideRight");
		}
	}

	/// <summary>
	/// The player, a robot (facing left when packed negative, else by slot 3) or a coin on the
	/// cell just built.
	/// </summary>
	public virtual void AddActor(int actor, int cell, int x, int y)
	{
		if (actor == playerTile)
		{
			player = AddPiece(playerObject, x, y, "player");
		}
		else if (actor == robot)
		{
			GameObject newRobot = AddPiece(robotObject, x, y, "robot");
			float angle = cell > 100 ? -90 : cell < 0 ? 90 : -90 * gc.tileData[x, y, 3];
			newRobot.transform.eulerAngles = new Vector3(0, angle, 0);
			newRobot.transform.parent = gc.robotGroup.transform;
			gc.totalRobots++;
		}
		else if (actor == coin)
		{
			AddPiece(coinObject, x, y, "coin");
			gc.coins++;
		}
	}

	/// <summary>
	/// Joins the player to what it needs once built: the camera target it reports its moves to.
	/// </summary>
	public virtual void ActivatePlayer()
	{
		cameraTarget target = (cameraTarget)GameObject.Find("cameraTarget").GetComponent("cameraTarget");
		target.player = player;
		((playerController)player.GetComponent("playerController")).ConnectToTarget();
	}
}
