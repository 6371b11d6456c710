/*
 * Moves the player automatically through coroutines that run once per frame. The first steers
 * toward the point (exactX, exactY) on a grid whose columns are 4 units wide and rows 7 units
 * tall, and decides whether to climb a ladder, climb or slide a pole, or walk along the row. The
 * other three animate stepping out of a hiding place and passing between a pair of transporters
 * along the z axis. Each coroutine works through shared fields such as autoPilotHoriz,
 * autoPilotVert, playerStatus and the entering/leaving flags. EnterTransporter_Auto hands over to
 * ExitTransporter_Auto at depth 4.5, and the hiding and transporter motions stand still while
 * gc.gameplayPaused is set.
 */
using UnityEngine;
using System.Collections;

public partial class playerController : MonoBehaviour {

	/// <summary>
	/// Steers by writing autoPilotHoriz/autoPilotVert every frame. moveCommand is a sequence number
	/// and commandMoveCompleted records the newest command that has run, so a coroutine started for
	/// an older command stops once a newer one takes over.
	/// </summary>
	private IEnumerator MoveTowardTarget_Auto(int moveCommand)
	{
		autoPilotHoriz = 0;
		autoPilotVert = 0;
		// Converts the target point to grid cells: columns are 4 wide, and rows are 7 tall with a
		// 2.5 offset. For example, exactX 13 gives column 3, and exactY 16.5 gives 14/7, row 2.
		targetX = (int)(Mathf.Round(exactX / 4));
		targetY = (int)(Mathf.Round((exactY - 2.5f) / 7));
		bool moveUp = true;
		bool moveDown = true;
		bool keepMoving = true;
		while (keepMoving && autoPilotActive)
		{
			// A newer command has already run, so this is the last pass. The axes are not reset
			// here, and the code below still writes them once more.
			if (moveCommand < commandMoveCompleted)
			{
				keepMoving = false;
			}
			else
			{
				autoPilotHoriz = 0;
				autoPilotVert = 0;
			}
			// Layer 0 of tileData holds the tile kind at the player's cell. Only ladder and pole
			// tiles allow vertical motion; any other kind leaves only a horizontal walk.
			if (gc.tileData[playerX, playerY, 0] == ladder)
			{
				// When already on the target row, the player only settles onto the row height
				// playerY*7, moving toward it while more than 0.2 units off.
				if (playerY == targetY)
				{
					if (Mathf.Abs(transform.position.y - playerY * 7) < 0.2f)
					{
						moveUp = false;
						moveDown = false;
					}
					else if (transform.position.y > playerY * 7)
					{
						moveUp = false;
						moveDown = true;
					}
					else
					{
						moveUp = true;
						moveDown = false;
					}
				}
				else if (playerStatus == climbing)
				{
					// While climbing, keep heading toward the target row unless the ladder ends
					// here (layer 2 is atBottom or atTop) and the player is already within 0.2 of
					// this row's height.
					if (transform.position.y > targetY * 7 && (gc.tileData[playerX, playerY, 2] != atBottom || !(Mathf.Abs(transform.position.y - playerY * 7) <= 0.2f)))
					{
						moveUp = false;
						moveDown = true;
					}
					else if (transform.position.y < targetY * 7 && (gc.tileData[playerX, playerY, 2] != atTop || !(playerY * 7 - transform.position.y <= 0.2f)))
					{
						moveUp = true;
						moveDown = false;
					}
					else
					{
						moveUp = false;
						moveDown = false;
					}
				}
				else
				{
					// clearLedge decides whether the target can be reached by walking along this
					// row instead of climbing. It starts true and is cleared if the ladder/pole
					// test at the target column or its neighbour fails, or if a gap lies between.
					bool clearLedge = true;
					if (targetX > playerX)
					{
						if ((gc.tileData[targetX, playerY, 0] == ladder || gc.tileData[targetX, playerY, 0] == pole) && (targetY > playerY && gc.tileData[targetX, playerY, 2] != atTop) || (targetY < playerY && gc.tileData[targetX, playerY, 2] != atBottom || ((gc.tileData[targetX - 1, playerY, 0] == ladder || gc.tileData[targetX - 1, playerY, 0] == pole) && (targetY > playerY && gc.tileData[targetX - 1, playerY, 2] != atTop) || targetY < playerY && gc.tileData[targetX - 1, playerY, 2] != atBottom)))
						{
							// Scans from playerX up to, but not including, targetX, and any tile
							// kind 0 counts as a gap. For example, playerX 2 and targetX 5 check
							// columns 2, 3 and 4.
							for (int i = playerX; i < targetX; i++)
							{
								if (gc.tileData[i, playerY, 0] == 0)
								{
									clearLedge = false;
									break;
								}
							}
						}
						else
						{
							clearLedge = false;
						}
					}
					else if (targetX < playerX)
					{
						if ((gc.tileData[targetX, playerY, 0] == ladder || gc.tileData[targetX, playerY, 0] == pole) && (targetY > playerY && gc.tileData[targetX, playerY, 2] != atTop) || (targetY < playerY && gc.tileData[targetX, playerY, 2] != atBottom || ((gc.tileData[targetX + 1, playerY, 0] == ladder || gc.tileData[targetX + 1, playerY, 0] == pole) && (targetY > playerY && gc.tileData[targetX + 1, playerY, 2] != atTop) || targetY < playerY && gc.tileData[targetX + 1, playerY, 2] != atBottom)))
						{
							for (int i = playerX; i > targetX; i--)
							{
								if (gc.tileData[i, playerY, 0] == 0)
								{
									clearLedge = false;
									break;
								}
							}
						}
						else
						{
							clearLedge = false;
						}
					}
					else
					{
						// Being in the target's column means there is no ledge to walk, so the
						// climb rules below decide.
						clearLedge = false;
					}
					// Climb only when the ledge cannot be walked. Otherwise both flags stay false
					// and the horizontal walk toward exactX takes over.
					if (transform.position.y > targetY * 7 && (gc.tileData[playerX, playerY, 2] != atBottom || !(Mathf.Abs(transform.position.y - playerY * 7) <= 0.2f)) && !clearLedge)
					{
						moveUp = false;
						moveDown = true;
					}
					else if (transform.position.y < targetY * 7 && (gc.tileData[playerX, playerY, 2] != atTop || !(playerY * 7 - transform.position.y <= 0.2f)) && !clearLedge)
					{
						moveUp = true;
						moveDown = false;
					}
					else
					{
						moveUp = false;
						moveDown = false;
					}
				}
			}
			else if (gc.tileData[playerX, playerY, 0] == pole)
			{
				// Poles carry a direction in layer 3 (goingUp or goingDown). This branch covers
				// being on the target row, or on a pole running away from the target row.
				if (playerY == targetY || (gc.tileData[playerX, playerY, 3] == goingUp && targetY < playerY || gc.tileData[playerX, playerY, 3] == goingDown && targetY > playerY))
				{
					// Stop when within 0.2 of the row height and no more than 3.5 from exactY.
					// Otherwise a vertical move needs the player to be climbing or the pole to run
					// that way.
					if (Mathf.Abs(transform.position.y - playerY * 7) < 0.2f && !(Mathf.Abs(transform.position.y - exactY) > 3.5f))
					{
						moveUp = false;
						moveDown = false;
					}
					else if (transform.position.y > targetY * 7 && (gc.tileData[playerX, playerY, 2] != atBottom || !(transform.position.y - playerY * 7 <= 0.2f)) && (playerStatus == climbing || gc.tileData[playerX, playerY, 3] == goingDown))
					{
						moveUp = false;
						moveDown = true;
					}
					else if (transform.position.y < targetY * 7 && (gc.tileData[playerX, playerY, 2] != atTop || !(playerY * 7 - transform.position.y <= 0.2f)) && (playerStatus == climbing || gc.tileData[playerX, playerY, 3] == goingUp))
					{
						moveUp = true;
						moveDown = false;
					}
					else
					{
						moveUp = false;
						moveDown = false;
					}
				}
				else if (playerStatus != sliding)
				{
					// Here the ledge test only requires a ladder or pole at the target column or
					// its neighbour that is not atTop, whichever direction the target row lies in.
					bool clearLedge = true;
					if (targetX > playerX)
					{
						if ((gc.tileData[targetX, playerY, 0] == ladder || gc.tileData[targetX, playerY, 0] == pole) && gc.tileData[targetX, playerY, 2] != atTop || ((gc.tileData[targetX - 1, playerY, 0] == ladder || gc.tileData[targetX - 1, playerY, 0] == pole) && gc.tileData[targetX - 1, playerY, 2] != atTop))
						{
							for (int i = playerX; i < targetX; i++)
							{
								if (gc.tileData[i, playerY, 0] == 0)
								{
									clearLedge = false;
									break;
								}
							}
						}
						else
						{
							clearLedge = false;
						}
					}
					else if (targetX < playerX)
					{
						if ((gc.tileData[targetX, playerY, 0] == ladder || gc.tileData[targetX, playerY, 0] == pole) && gc.tileData[targetX, playerY, 2] != atTop || ((gc.tileData[targetX + 1, playerY, 0] == ladder || gc.tileData[targetX + 1, playerY, 0] == pole) && gc.tileData[targetX + 1, playerY, 2] != atTop))
						{
							for (int i = playerX; i > targetX; i--)
							{
								if (gc.tileData[i, playerY, 0] == 0)
								{
									clearLedge = false;
									break;
								}
							}
						}
						else
						{
							clearLedge = false;
						}
					}
					else
					{
						clearLedge = false;
					}
					// Off-row pole moves follow the pole's own direction (down on goingDown, up on
					// goingUp) and never go past its atBottom/atTop end.
					if (transform.position.y > targetY * 7 && gc.tileData[playerX, playerY, 2] != atBottom && gc.tileData[playerX, playerY, 3] == goingDown && !clearLedge)
					{
						moveUp = false;
						moveDown = true;
					}
					else if (transform.position.y < targetY * 7 && gc.tileData[playerX, playerY, 2] != atTop && gc.tileData[playerX, playerY, 3] == goingUp && !clearLedge)
					{
						moveUp = true;
						moveDown = false;
					}
					else
					{
						moveUp = false;
						moveDown = false;
					}
				}
			}
			else
			{
				// A tile that is neither ladder nor pole allows no vertical move.
				moveUp = false;
				moveDown = false;
			}
			if (moveUp)
			{
				// Within 0.2 of the target height in the target column, the vertical leg is done.
				// A sliding player gets the pole's layer-3 value as vertical input instead of
				// being stopped.
				if (Mathf.Abs(exactY - transform.position.y) <= 0.2f && playerX == targetX)
				{
					if (playerStatus == sliding)
					{
						autoPilotVert = gc.tileData[playerX, playerY, 3];
					}
					else
					{
						Vector3 snapped = transform.position;
						snapped.y = exactY;
						transform.position = snapped;
						autoPilotHoriz = 0;
						autoPilotVert = 0;
						GoIdle();
						autoPilotActive = false;
					}
				}
				else if (playerStatus == sliding)
				{
					// Sliding skips column alignment and simply pushes up.
					autoPilotVert = 1;
				}
				else if (Mathf.Abs(playerX * 4 - transform.position.x) <= 0.24f)
				{
					Vector3 snapped = transform.position;
					snapped.x = playerX * 4;
					transform.position = snapped;
					autoPilotVert = 1;
				}
				else if (transform.position.x < playerX * 4)
				{
					autoPilotHoriz = 1;
				}
				else
				{
					autoPilotHoriz = -1;
				}
			}
			else if (moveDown)
			{
				if (Mathf.Abs(exactY - transform.position.y) <= 0.2f && playerX == targetX)
				{
					if (playerStatus == sliding)
					{
						autoPilotVert = gc.tileData[playerX, playerY, 3];
					}
					else
					{
						Vector3 snapped = transform.position;
						snapped.y = exactY;
						transform.position = snapped;
						autoPilotHoriz = 0;
						autoPilotVert = 0;
						GoIdle();
						autoPilotActive = false;
					}
				}
				else
				{
					// Descending skips the column alignment that climbing needs.
					autoPilotVert = -1;
				}
			}
			else if (Mathf.Abs(exactX - transform.position.x) < 0.24f)
			{
				Vector3 snapped = transform.position;
				snapped.x = exactX;
				transform.position = snapped;
				autoPilotHoriz = 0;
				autoPilotVert = 0;
				GoIdle();
				autoPilotActive = false;
			}
			else if (exactX > transform.position.x)
			{
				autoPilotHoriz = 1;
			}
			else
			{
				autoPilotHoriz = -1;
			}
			// Only an increase is stored, so an older coroutine cannot roll commandMoveCompleted
			// back.
			if (moveCommand > commandMoveCompleted)
			{
				commandMoveCompleted = moveCommand;
			}
			yield return null;
		}
		// The cursor is hidden only when autopilot has ended. A coroutine that stops because it
		// was superseded leaves the cursor to the newer command.
		if (!autoPilotActive)
		{
			cursor.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Walks the player out of a hiding place by moving the body from positive z back to depth 0 at
	/// playerMoveDistance units per second, after making the player and any owned crate visible
	/// again.
	/// </summary>
	private IEnumerator ExitingHidingPlace_Auto()
	{
		print("exiting hiding place");
		enteringHiding = false;
		leavingHiding = true;
		if (crateOwned != null)
		{
			crateOwned.SendMessage("RenderOn");
		}
		playerGeo.renderer.enabled = true;
		Vector3 angles = transform.eulerAngles;
		angles.y = 0;
		transform.eulerAngles = angles;
		while (leavingHiding)
		{
			// If audio was muted to volume 0, it is set back to full on each frame of the exit.
			if (audio.volume == 0)
			{
				audio.volume = 1f;
			}
			// While gameplay is paused the loop keeps yielding without moving, so the exit resumes
			// where it stopped.
			if (!gc.gameplayPaused)
			{
				// Animations restart only when not already playing, so they are not reset every
				// frame; the crate is sent the matching message.
				if (crateOwned && !animation.IsPlaying("runningWithCrate"))
				{
					animation.Play("runningWithCrate");
					if (crateOwned != null)
					{
						crateOwned.BroadcastMessage("PlayerIdleAnim");
					}
				}
				if (!crateOwned && !animation.IsPlaying("running"))
				{
					animation.Play("running");
				}
				Vector3 bodyPosition = rigidbody.transform.position;
				bodyPosition.z = bodyPosition.z - playerMoveDistance * Time.deltaTime;
				rigidbody.transform.position = bodyPosition;
				// Once z reaches or passes 0, it is clamped to exactly 0. For example, z 0.3 with
				// a step of 0.5 would land at -0.2 and is set to 0.
				if (!(rigidbody.transform.position.z > 0f))
				{
					Vector3 finalPosition = rigidbody.transform.position;
					finalPosition.z = 0;
					rigidbody.transform.position = finalPosition;
					if (crateOwned)
					{
						animation.CrossFade("idleWithCrate", 0.1f);
						if (crateOwned != null)
						{
							crateOwned.BroadcastMessage("PlayerIdleAnim");
						}
					}
					else
					{
						animation.CrossFade("idle", 0.1f);
					}
					leavingHiding = false;
					playerStatus = idle;
					GoIdle();
					currentAnim = "idle";
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Turns the player to face y 180, centres them on the column they entered at, and moves them
	/// into depth until z reaches 4.5, then starts ExitTransporter_Auto.
	/// </summary>
	private IEnumerator EnterTransporter_Auto()
	{
		// The column is captured once, so centring aims at the entry column while x changes.
		int startX = playerX;
		playerStatus = transporting;
		enteringTransporter = true;
		leavingTransporter = false;
		audio.PlayOneShot(transporterSound);
		while (enteringTransporter)
		{
			if (!gc.gameplayPaused)
			{
				// Turns 30 degrees per unpaused frame toward 180 and snaps once within 30. For
				// example, 0 goes 30, 60, 90, 120, 150, then 180; from 350 it steps down to 200
				// and then snaps.
				if (transform.eulerAngles.y != 180f)
				{
					if (Mathf.Abs(transform.eulerAngles.y - 180f) < 30f)
					{
						Vector3 angles = transform.eulerAngles;
						angles.y = 180;
						transform.eulerAngles = angles;
					}
					else if (transform.eulerAngles.y < 180f)
					{
						Vector3 angles = transform.eulerAngles;
						angles.y = transform.eulerAngles.y + 30f;
						transform.eulerAngles = angles;
					}
					else
					{
						Vector3 angles = transform.eulerAngles;
						angles.y = transform.eulerAngles.y - 30f;
						transform.eulerAngles = angles;
					}
				}
				if (crateOwned && !animation.IsPlaying("runningWithCrate"))
				{
					animation.CrossFade("runningWithCrate", 0.3f);
					if (crateOwned != null)
					{
						crateOwned.BroadcastMessage("RunWithCrate");
					}
				}
				if (!crateOwned && !animation.IsPlaying("running"))
				{
					animation.CrossFade("running", 0.3f);
				}
				// Closes a quarter of the remaining x gap to startX*4 each frame. For example, x
				// 10 heading to 8 becomes 9.5, then 9.125, easing in without overshooting.
				if (transform.position.x > startX * 4)
				{
					Vector3 bodyPosition = rigidbody.transform.position;
					bodyPosition.x = bodyPosition.x - (transform.position.x - startX * 4) * 0.25f;
					rigidbody.transform.position = bodyPosition;
				}
				else if (transform.position.x < startX * 4)
				{
					Vector3 bodyPosition = rigidbody.transform.position;
					bodyPosition.x = bodyPosition.x + (startX * 4 - transform.position.x) * 0.25f;
					rigidbody.transform.position = bodyPosition;
				}
				Vector3 depthPosition = rigidbody.transform.position;
				// Moves into depth at twice the walking speed, 2 * playerMoveDistance per second.
				depthPosition.z = depthPosition.z + 2 * playerMoveDistance * Time.deltaTime;
				rigidbody.transform.position = depthPosition;
				// At depth 4.5 this loop ends and the exit coroutine starts; both run together
				// only until this one's final yield.
				if (!(rigidbody.transform.position.z < 4.5f))
				{
					enteringTransporter = false;
					StartCoroutine(ExitTransporter_Auto());
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Places the player at the other transporter and walks them back out from depth 4.5 to 0 at
	/// twice playerMoveDistance per second.
	/// </summary>
	private IEnumerator ExitTransporter_Auto()
	{
		int exitX = 0;
		int exitY = 0;
		// Picks the transporter whose grid cell differs from the player's: entry 0 unless it sits
		// at (playerX, playerY), otherwise entry 1. The list therefore needs at least two entries.
		if (Mathf.Round(gc.transporterList[0].transform.position.x / 4) != playerX || Mathf.Round(gc.transporterList[0].transform.position.y / 7) != playerY)
		{
			exitX = (int)gc.transporterList[0].transform.position.x;
			exitY = (int)gc.transporterList[0].transform.position.y;
		}
		else
		{
			exitX = (int)gc.transporterList[1].transform.position.x;
			exitY = (int)gc.transporterList[1].transform.position.y;
		}
		// exitX / 4 is integer division, so Round receives an already truncated value. For
		// example, exitX 10 gives 2.
		playerX = (int)Mathf.Round(exitX / 4);
		playerY = (int)Mathf.Round(exitY / 7);
		playerStatus = transporting;
		leavingTransporter = true;
		Vector3 angles = transform.eulerAngles;
		angles.y = 0;
		transform.eulerAngles = angles;
		// Starts at depth 4.5, the depth at which the entry coroutine stops, facing y 0.
		transform.position = new Vector3(exitX, exitY, 4.5f);
		while (leavingTransporter)
		{
			if (!gc.gameplayPaused)
			{
				// The two animation checks are chained with else, so at most one crossfade starts
				// per frame.
				if (crateOwned && !animation.IsPlaying("runningWithCrate"))
				{
					animation.CrossFade("runningWithCrate", 0.1f);
					if (crateOwned != null)
					{
						crateOwned.BroadcastMessage("RunWithCrate");
					}
				}
				else if (!crateOwned && !animation.IsPlaying("running"))
				{
					animation.CrossFade("running", 0.1f);
				}
				Vector3 bodyPosition = rigidbody.transform.position;
				bodyPosition.z = bodyPosition.z - 2 * playerMoveDistance * Time.deltaTime;
				rigidbody.transform.position = bodyPosition;
				// Reaching z 0 or below ends the walk and switches to the idle animation and
				// status.
				if (!(rigidbody.transform.position.z > 0f))
				{
					if (crateOwned)
					{
						animation.CrossFade("idleWithCrate", 0.1f);
						if (crateOwned != null)
						{
							crateOwned.BroadcastMessage("PlayerIdleAnim");
						}
					}
					else
					{
						animation.CrossFade("idle", 0.1f);
					}
					// Only the z rotation is reset here, because y was already set to 0 on
					// arrival.
					Vector3 finalAngles = transform.eulerAngles;
					finalAngles.z = 0;
					transform.eulerAngles = finalAngles;
					leavingTransporter = false;
					playerStatus = idle;
					GoIdle();
					currentAnim = "idle";
				}
			}
			yield return null;
		}
	}
}
