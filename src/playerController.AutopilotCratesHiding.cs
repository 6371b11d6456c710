/*
 * Drives the player's scripted actions: a per-frame autopilot that walks and climbs toward a
 * target tile, crate registration, pick-up and drop, rotation correction, tube entry, and walking
 * into and out of a hiding spot. The coroutines MovingPlayerTo, TurnPlayerToZero, EnterHiding and
 * ExitHiding advance one step per frame. They steer mostly through shared fields such as
 * autoPilotHoriz, autoPilotVert and the transform's position and rotation, not through return
 * values. Tiles are 4 units wide and 7 tall, so world coordinates become tile indices by dividing
 * by those sizes. Crate ownership passes from crateAvailable to crateOwned in
 * PermissionToOwnCrate, and DropCrate usually hands it back.
 */
using UnityEngine;
using System.Collections;

public partial class playerController : MonoBehaviour {

	////////////////////////////////
	//
	//	Run until the player has positioned themself in the correct xy tile
	//
	////////////////////////////////
	public virtual IEnumerator MovingPlayerTo (int command) {
		// Each call carries a command number that is written into commandMoveCompleted after every
		// pass. When a newer call with a higher number starts, this older loop sees command <
		// commandMoveCompleted, makes one last pass and stops. Inputs start at zero so steering
		// from an earlier command does not carry into the first frame.
		autoPilotHoriz = 0;
		autoPilotVert = 0;
		// The target tile comes from exactX/exactY on the 4-by-7 grid, with 2.5 taken from y
		// first; for example exactX 12 and exactY 16.5 give targetX 3 and targetY 2.
		targetX = (int) Mathf.Round (exactX / 4);
		targetY = (int) Mathf.Round ((exactY - 2.5f) / 7);
		var goUp = true;
		var goDown = true;
		var keepMoving = true;
		// Ends when autoPilotActive turns false, as it does on arrival, or when a newer command
		// supersedes this one.
		while (keepMoving && autoPilotActive) {
			var pathChosen = false;
			if (command < commandMoveCompleted) {
				pathChosen = true;
				keepMoving = false;
			} else {
				// Inputs are zeroed each frame so that only the branch chosen below sets them.
				autoPilotHoriz = 0;
				autoPilotVert = 0;
			}
			// On a ladder the player aligns to the row centre (playerY*7) within 0.2 units when
			// already on the target row, or climbs toward the target row otherwise.
			if (gc.tileData [playerX, playerY, 0] == ladder) {
					if (playerY == targetY) {
						if (Mathf.Abs(transform.position.y - playerY*7) < 0.2f) {
							goUp = false;
							goDown = false;
						} else if (transform.position.y > playerY*7) {
							goUp = false;
							goDown = true;
						} else {
							goUp = true;
							goDown = false;
						}
					} else if (playerStatus == climbing) {
						// While climbing, the player stops at a ladder end: going down is refused
						// when layer 2 is atBottom and the player is within 0.2 of the row centre,
						// and going up is refused the same way at atTop.
						if (transform.position.y > targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atBottom && Mathf.Abs (transform.position.y - playerY * 7) <= 0.2f)) {
							goUp = false;
							goDown = true;
						} else if (transform.position.y < targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atTop && (playerY * 7 - transform.position.y) <= 0.2f)) {
							goUp = true;
							goDown = false;
						} else {
							goUp = false;
							goDown = false;
						}
					} else {
						// Standing at a ladder, climbing is chosen only when the target column
						// cannot be reached by walking along this row. The walk counts as possible
						// when a compound test on the target tile and its neighbour toward the
						// player passes, and no tile from playerX toward targetX has a layer 0
						// value of 0.
						bool targetXReachable;
						targetXReachable = true;
						if (targetX > playerX) {
							if ((gc.tileData [targetX, playerY, 0] == ladder || gc.tileData [targetX, playerY, 0] == pole) && (targetY > playerY && gc.tileData [targetX, playerY, 2] != atTop) || (targetY < playerY && gc.tileData [targetX, playerY, 2] != atBottom || ((gc.tileData [targetX - 1, playerY, 0] == ladder || gc.tileData [targetX - 1, playerY, 0] == pole) && (targetY > playerY && gc.tileData [targetX - 1, playerY, 2] != atTop) || targetY < playerY && gc.tileData [targetX - 1, playerY, 2] != atBottom))) {
								for (int i = playerX; i < targetX; i++) {
									if (gc.tileData [i, playerY, 0] == 0) {
										targetXReachable = false;
										// Setting i past targetX ends the scan at the first
										// blocking tile.
										i = targetX + 1;
									} 
								}
							} else {
								targetXReachable = false;
							}
						} else if (targetX < playerX) {
							if ((gc.tileData [targetX, playerY, 0] == ladder || gc.tileData [targetX, playerY, 0] == pole) && (targetY > playerY && gc.tileData [targetX, playerY, 2] != atTop) || (targetY < playerY && gc.tileData [targetX, playerY, 2] != atBottom || ((gc.tileData [targetX + 1, playerY, 0] == ladder || gc.tileData [targetX + 1, playerY, 0] == pole) && (targetY > playerY && gc.tileData [targetX + 1, playerY, 2] != atTop) || targetY < playerY && gc.tileData [targetX + 1, playerY, 2] != atBottom))) {
								for (int i = playerX; i > targetX; i--) {
									if (gc.tileData [i, playerY, 0] == 0) {
										targetXReachable = false;
										i = targetX - 1;
									} 
								}
							} else {
								targetXReachable = false;
							}
						} else {
							targetXReachable = false;
						}
						// If the walk is possible, both flags stay false, which hands control to
						// the horizontal branch at the bottom.
						if (transform.position.y > targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atBottom && Mathf.Abs (transform.position.y - playerY * 7) <= 0.2f) && targetXReachable == false) {
							goUp = false;
							goDown = true;
						} else if (transform.position.y < targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atTop && (playerY * 7 - transform.position.y) <= 0.2f) && targetXReachable == false) {
							goUp = true;
							goDown = false;
						} else {
							goUp = false;
							goDown = false;
						}
					}
			} else if (gc.tileData[playerX, playerY, 0] == pole) {
				// On a pole, layer 3 gives its direction; the player only aligns or stops when on
				// the target row, or when the pole runs away from the target (going up while the
				// target is below, or down while it is above).
				if (playerY == targetY || (gc.tileData[playerX, playerY, 3] == goingUp && targetY < playerY) || (gc.tileData[playerX, playerY, 3] == goingDown && targetY > playerY)) {
					// Stopping here also needs the player within 3.5 units of exactY, half of the
					// 7-unit tile height.
					if (Mathf.Abs (transform.position.y - playerY * 7) < 0.2f && Mathf.Abs (transform.position.y - exactY) <= 3.5f) {
						goUp = false;
						goDown = false;
					} else if (transform.position.y > targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atBottom && transform.position.y - playerY * 7 <= 0.2f) && (playerStatus == climbing || gc.tileData [playerX, playerY, 3] == goingDown)) {
						goUp = false;
						goDown = true;
					} else if (transform.position.y < targetY * 7 && !(gc.tileData [playerX, playerY, 2] == atTop && ((playerY * 7 - transform.position.y) <= 0.2f)) && (playerStatus == climbing || gc.tileData [playerX, playerY, 3] == goingUp)) {
						goUp = true;
						goDown = false;
					} else {
						goUp = false;
						goDown = false;
					}
				} else if (playerStatus != sliding) {
					bool targetXReachable;
					targetXReachable = true;
					if (targetX > playerX) {
						if ((gc.tileData [targetX, playerY, 0] == ladder || gc.tileData [targetX, playerY, 0] == pole) && gc.tileData [targetX, playerY, 2] != atTop || (gc.tileData [targetX - 1, playerY, 0] == ladder || gc.tileData [targetX - 1, playerY, 0] == pole) && gc.tileData [targetX - 1, playerY, 2] != atTop) {
							for (int i = playerX; i < targetX; i++) {
								if (gc.tileData [i, playerY, 0] == 0) {
									targetXReachable = false;
									i = targetX + 1;
								} 
							}
						} else {
							targetXReachable = false;
						}
					} else if (targetX < playerX) {
						if ((gc.tileData [targetX, playerY, 0] == ladder || gc.tileData [targetX, playerY, 0] == pole) && gc.tileData [targetX, playerY, 2] != atTop || (gc.tileData [targetX + 1, playerY, 0] == ladder || gc.tileData [targetX + 1, playerY, 0] == pole) && gc.tileData [targetX + 1, playerY, 2] != atTop) {
							for (int i = playerX; i > targetX; i--) {
								if (gc.tileData [i, playerY, 0] == 0) {
									targetXReachable = false;
									i = targetX - 1;
								}	
							}
						} else {
							targetXReachable = false;
						}
					} else {
						targetXReachable = false;
					}

					// Unlike a ladder, a pole is only ridden in the direction its layer 3 value
					// allows.
					if (transform.position.y > targetY * 7 && gc.tileData [playerX, playerY, 2] != atBottom && gc.tileData [playerX, playerY, 3] == goingDown && targetXReachable == false) {
						goUp = false;
						goDown = true;
					} else if (transform.position.y < targetY * 7 && gc.tileData [playerX, playerY, 2] != atTop && gc.tileData [playerX, playerY, 3] == goingUp && targetXReachable == false) {
						goUp = true;
						goDown = false;
					} else {
						goUp = false;
						goDown = false;
					}
				}
			} else {
				goUp = false;
				goDown = false;
			}
			// Arrival means within 0.2 units of exactY in the target column. A sliding arrival
			// feeds the tile's layer 3 value into autoPilotVert; otherwise the player is snapped
			// to exactY, idled, and the autopilot switched off, which ends the loop.
			if (goUp) {
				if (Mathf.Abs(exactY - transform.position.y) <= 0.2f && playerX == targetX) {
					if (playerStatus == sliding) {
						autoPilotVert = gc.tileData[playerX, playerY, 3];
					} else {
						Vector3 tempPos = transform.position;
						tempPos.y = exactY;
						transform.position = tempPos;
						autoPilotHoriz = 0;
						autoPilotVert = 0;
						GoIdle();
						autoPilotActive = false;
					}
					pathChosen = true;
				} else if (playerStatus == sliding) {
					autoPilotVert = 1;
					pathChosen = true;
				} else {
					// Climbing starts only once the player is within 0.24 of the column centre
					// playerX*4 and snapped onto it; until then the player steps sideways toward
					// it. Example: x 11.9 in column 3 (centre 12) is in range and is snapped to
					// 12.
					if (Mathf.Abs(playerX*4 - transform.position.x) <= 0.24f) {
						Vector3 tempPos = transform.position;
						tempPos.x = playerX*4;
						transform.position = tempPos;
						autoPilotVert = 1;
					} else if (transform.position.x < playerX*4) {
						autoPilotHoriz = 1;
					} else {
						autoPilotHoriz = -1;
					}
					pathChosen = true;
				}
			} else if (goDown) {
				// Going down uses the same arrival test but gives down input at once, with no
				// centring step.
				if (Mathf.Abs(exactY - transform.position.y) <= 0.2f && playerX == targetX) {
					if (playerStatus == sliding) {
						autoPilotVert = gc.tileData[playerX, playerY, 3];
					} else {
						Vector3 tempPos = transform.position;
						tempPos.y = exactY;
						transform.position = tempPos;
						autoPilotHoriz = 0;
						autoPilotVert = 0;
						GoIdle();
						autoPilotActive = false;
					}
					pathChosen = true;
				} else {
					autoPilotVert = -1;
					pathChosen = true;
				}
			} else {
				// With no vertical intent, the player walks to exactX and finishes once within
				// 0.24 units, with x snapped exactly.
				if (Mathf.Abs(exactX - transform.position.x) < 0.24f) {
					Vector3 tempPos = transform.position;
					tempPos.x = exactX;
					transform.position = tempPos;
					autoPilotHoriz = 0;
					autoPilotVert = 0;
					GoIdle();
					autoPilotActive = false;
				} else if (transform.position.x <= exactX) {
					autoPilotHoriz = 1;
					pathChosen = true;
				} else {
					autoPilotHoriz = -1;
					pathChosen = true;
				}
			}
			// Keeping the highest command seen is what lets an older coroutine detect that it has
			// been superseded.
			if (command > commandMoveCompleted) {
				commandMoveCompleted = command;
			}
			yield return null;
		}
		// The cursor is hidden only when the autopilot is off; a superseded command leaves it for
		// the newer one.
		if (!autoPilotActive) {
			cursor.SetActiveRecursively(false);
		}
	}
		
		
	//players state is created by touching an unowned crate
	public virtual void StartAutoCrate () {
		// autoCrate is a direction. From 0 it becomes -1 if the player is left of ownedCrate and 1
		// otherwise; any non-zero value is reversed on each later call.
		if (autoCrate == 0) {
			if (transform.position.x < ownedCrate.transform.position.x) {
				autoCrate = -1;
			} else {
				autoCrate = 1;
			}
		} else {
			autoCrate = autoCrate * -1;
		}
	}
	
	//////////////////////////////////
	/////  Sequence to load when touching an unowned crate
	public virtual void CrateTouchingPlayer (GameObject thisCrate) {
		// A crate already held in any of the three slots is ignored, so repeated touches do not
		// raise draggableCrates. A new crate takes the first empty slot; with all three filled,
		// the third slot is replaced while the count still rises.
		if (draggableCrate1 != thisCrate && draggableCrate2 != thisCrate && draggableCrate3 != thisCrate) {
			draggableCrates += 1;

			if (draggableCrate1 == null) {
				draggableCrate1 = thisCrate;
			} else if (draggableCrate2 == null) {
				draggableCrate2 = thisCrate;
			} else {
				draggableCrate3 = thisCrate;
			}
		}
	}
		
	
	
	public virtual void PlayIdleAnimation () {
		animation.Play ("idle");
	}
	
	
	/////////
	///////		The player script is given permission to own an object - even though the collider may be 
	///////			overlaping more than one crate	//////////
	public virtual void PermissionToOwnCrate (GameObject theCrate) {
		// The crate that ends up owned is crateAvailable; theCrate is only used to switch its
		// flare off.
		theCrate.SendMessage ("TurnFlareOff");
		
		// animate the crate going to the players hands
		animation.CrossFade ("pickUpCrate", 0.1f);
		crateOwned = crateAvailable;
		// Parenting to the player first lets the tween below move the crate in local space to the
		// player's origin over 0.3 s after a 0.1 s delay, then call CratePickUpComplete on this
		// object.
		crateOwned.transform.parent = transform;
		pickingUpCrate = true;
		iTween.MoveTo (crateOwned, iTween.Hash("position", new Vector3 (0.0f, 0.0f, 0.0f), "time", 0.3f, "islocal", true, "delay", 0.1f, "oncomplete", "CratePickUpComplete", "oncompletetarget", gameObject));
		crateOwned.transform.eulerAngles = gameObject.transform.eulerAngles;
		
		crateOwned.BroadcastMessage ("PlayerPickedUpCrate");
		// crateAvailable is cleared once its crate has moved to crateOwned.
		crateAvailable = null;
	}
	
	public virtual void CratePickUpComplete () {
		// Clears the flag that DropCrate checks to know a pick-up tween is still running.
		pickingUpCrate = false;
	}
	
	
	public virtual void DropCrate () {
		// A pick-up tween still running is stopped, so the dropped crate is not carried on to
		// its local target once it has no parent.
		if (pickingUpCrate) {
			iTween.Stop (crateOwned);
			// The crate is placed at the player's position so it does not stay partway along the
			// tween.
			crateOwned.transform.position = transform.position;
		}
		// If another crate is already available, the held crate is released to fall and ownership
		// is cleared, and crateAvailable is left as it was.
		if (crateAvailable) {
			crateOwned.transform.parent = null;
			crateOwned.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
			crateOwned.BroadcastMessage("CrateFalling");
			crateOwned = null;
			return;
		} else {
			// Otherwise the dropped crate becomes the available one and its tile is recorded: x
			// 8.1 and y 14.2 give crateX 2 and crateY 2. Unlike targetY, no 2.5 offset is taken
			// from y.
			crateAvailable = crateOwned;
			crateX = (int) Mathf.Round (crateAvailable.transform.position.x / 4);
			crateY = (int) Mathf.Round (crateAvailable.transform.position.y / 7);
			crateAvailable.transform.parent = null;	
			crateAvailable.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
			crateAvailable.BroadcastMessage("PlayerDroppedCrate", gameObject);
			crateOwned = null;
		}
	}
		
	public virtual void DropCrateInHolderAnim () {
		// The cage flare is switched off once and the reference cleared, so a repeat call only
		// replays the animation.
		if (crateCageObject) {
			crateCageObject.SendMessage ("TurnFlareOff");
			crateCageObject = null;
		}
		animation.Play("placingCrateInHolder");
	}
	
	////////////////////////////
	///////
	///////	Turn player Methods
	/////		(animations expect to be able to play facing directly away from camera)
		
	public virtual void TurnPlayerTo180(int degrees) {
	}
	/////////////////////
	//
	//	This function corrects any excess rotation the walk and running animations take
	public virtual IEnumerator TurnPlayerToZero (int degrees) {
		// Unity reports eulerAngles.y in 0..360, so a yaw of 180 or more is pushed up by degrees
		// toward 360, which wraps to 0, and a smaller yaw is pushed down. Example with degrees 10:
		// yaw 355 becomes 365, reads back as 5, is below 10 and is snapped to 0. Paused frames
		// wait without turning.
		while (gameObject.transform.eulerAngles.y != 0) {
			if (!gc.gameplayPaused) {
				//correct from positive values
				if (gameObject.transform.eulerAngles.y > 0) {
					if (gameObject.transform.eulerAngles.y >= 180) {
						Vector3 tempRot = gameObject.transform.eulerAngles;
						tempRot.y = gameObject.transform.eulerAngles.y + degrees;
						gameObject.transform.eulerAngles = tempRot;
					} else {
						Vector3 tempRot = gameObject.transform.eulerAngles;
						tempRot.y = gameObject.transform.eulerAngles.y - degrees;
						gameObject.transform.eulerAngles = tempRot;
					}
				} 
				//correct from negative values
				if (gameObject.transform.eulerAngles.y < 0) {
					Vector3 tempRot = gameObject.transform.eulerAngles;
					tempRot.y = gameObject.transform.eulerAngles.y + degrees;
					gameObject.transform.eulerAngles = tempRot;
				}
				//if remaining excess rotation is less the than the degree of correction, then set to zero.
				if (Mathf.Abs(gameObject.transform.eulerAngles.y) < degrees) {
					Vector3 tempRot = gameObject.transform.eulerAngles;
					tempRot.y = 0;
					gameObject.transform.eulerAngles = tempRot;
				}
			}
			yield return null;
		}
	}
	
	
	////////////////////////
	////	
	/////	TUBE/SLIDING STATE
	
	public virtual void GoIntoTube () {
		// Yaw is reset to 0 before the animation is chosen. Layer 3 of the current tile picks the
		// up or down tube, and a held crate gets its own clip and message.
		var degrees = 0;
		Vector3 tempRot = transform.eulerAngles;
		tempRot.y = degrees;
		transform.eulerAngles = tempRot;
		if (gc.tileData[playerX, playerY, 3] == goingUp) {
			if (crateOwned) {			//check for crate and anim accordingly
				animation.CrossFade ("upTubeWithCrate", 0.15f);
				crateOwned.BroadcastMessage ("PlayerUpTube");
			} else {
				animation.CrossFade ("upTube",0.3f);
			}
		} else {
			if (crateOwned) {
				animation.CrossFade ("downTubeWithCrate",0.15f);
				crateOwned.BroadcastMessage ("PlayerDownTube");
			} else {
				animation.CrossFade ("downTube",0.3f);
			}
		}
		audio.clip = tubeSound;
		audio.pitch = 1.0f;
		audio.Play();
		currentAnim = "sliding";
	}
	
	////////////////////////////////////////
	////	
	/////	HIDING
	
	public virtual IEnumerator EnterHiding (int hidingX) {
		print ("Going hiding");
		// Hiding status is set at once, and leavingHiding is cleared so that any ExitHiding loop
		// still running stops.
		playerStatus = hiding;
		enteringHiding = true;
		leavingHiding = false;
		// ExitHiding can end this loop early by clearing enteringHiding.
		while (enteringHiding) {
			if (!gc.gameplayPaused) {
				//rotate to face hiding spot.
				if (transform.eulerAngles.y != 180) {
					// Yaw turns toward 180 by 30 degrees a frame and snaps once it is less than 30
					// away: 0, 30, and so on through 150, then 180.
					if (Mathf.Abs (transform.eulerAngles.y - 180) < 30) {
						Vector3 tempRot = transform.eulerAngles;
						tempRot.y = 180;
						transform.eulerAngles = tempRot;
					} else if (transform.eulerAngles.y < 180) {
						Vector3 tempRot = transform.eulerAngles;
						tempRot.y = transform.eulerAngles.y + 30;
						transform.eulerAngles = tempRot;
					} else {
						Vector3 tempRot = transform.eulerAngles;
						tempRot.y = transform.eulerAngles.y - 30;
						transform.eulerAngles = tempRot;
					}
				}
				//play animation
				if (crateOwned && !animation.IsPlaying("runningWithCrate")) {
					animation.CrossFade ("runningWithCrate");
					if (crateOwned != null) {
						crateOwned.BroadcastMessage ("RunWithCrate");
					}
				}
				if (!crateOwned && !animation.IsPlaying("running")) {
					animation.CrossFade ("running", 0.3f);
				}
				//snap along x axis
				if (transform.position.x > hidingX * 4) {
					Vector3 tempPos = rigidbody.transform.position;
					tempPos.x = rigidbody.transform.position.x - (transform.position.x - hidingX*4) * 0.25f;
					rigidbody.transform.position = tempPos;
				} else if (transform.position.x < hidingX*4) {
					Vector3 tempPos = rigidbody.transform.position;
					tempPos.x = rigidbody.transform.position.x + (hidingX * 4 - transform.position.x) * 0.25f;
					rigidbody.transform.position = tempPos;
				}
				//move forward along z axis
				Vector3 movePos = rigidbody.transform.position;
				// Forward speed is playerMoveDistance per second, independent of frame rate.
				movePos.z = rigidbody.transform.position.z + playerMoveDistance	* Time.deltaTime;
				rigidbody.transform.position = movePos;
				//when exit hiding spot is reached, set player to the proper x position, hide the player, and stop hiding
				if (rigidbody.transform.position.z >= 4.5f) {
					enteringHiding = false;
					audio.volume = 0;
					Vector3 endPos = rigidbody.transform.position;
					endPos.x = hidingX * 4;
					rigidbody.transform.position = endPos;
					if (crateOwned) {
						playerGeo.renderer.enabled = false;
						if (crateOwned != null) {
							crateOwned.SendMessage ("RenderOff");
						}
					} else {
						playerGeo.renderer.enabled = false;
					}
				}
			}
			yield return null;
		}
	}
	
	public virtual IEnumerator ExitHiding () {
		print ("exiting hiding place");
		// Clearing enteringHiding stops any EnterHiding loop still running. Player and crate
		// rendering and a yaw of 0 are restored before the walk back.
		enteringHiding = false;
		leavingHiding = true;
		if (crateOwned != null) {
			crateOwned.SendMessage ("RenderOn");
		}
		playerGeo.renderer.enabled = true;
		Vector3 tempRot = transform.eulerAngles;
		tempRot.y = 0;
		transform.eulerAngles = tempRot;
		while (leavingHiding) {
			// Restores the volume that EnterHiding muted.
			if (audio.volume == 0) {
				audio.volume = 1.0f;
			}

			if (!gc.gameplayPaused) {
				//play animation
				if (crateOwned && !animation.IsPlaying ("runningWithCrate")) {
					animation.Play ("runningWithCrate");
					if (crateOwned != null) {
						crateOwned.BroadcastMessage ("RunWithCrate");
					}
				}
				if (!crateOwned && !animation.IsPlaying ("running")) {
					animation.Play ("running");
				}				
				//move forward along z axis
				Vector3 movePos = rigidbody.transform.position;
				// Walks back along z at the same speed until z reaches 0, where it is clamped and
				// the player returns to idle, ending the loop.
				movePos.z = rigidbody.transform.position.z - playerMoveDistance	* Time.deltaTime;
				rigidbody.transform.position = movePos;
				if (rigidbody.transform.position.z <= 0) {
					Vector3 endPos = rigidbody.transform.position;
					endPos.z = 0;
					rigidbody.transform.position = endPos;
					if (crateOwned) {
						animation.CrossFade ("idleWithCrate", 0.1f);
						if (crateOwned != null) {
							crateOwned.BroadcastMessage ("PlayerIdleAnim");	
						}
					} else {
						animation.CrossFade ("idle", 0.1f);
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
}
