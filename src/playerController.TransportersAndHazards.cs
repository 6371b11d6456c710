/*
 * Runs the player's transporter trip, its deaths by hazard, and the choice of which transporter to
 * arrive at. EnterTransporter and ExitTransporter are coroutines that run in sequence. The first
 * turns the player and walks it into the transporter along +z. At z 4.5 it starts the second,
 * which jumps to gc.destinationTransporter and walks back out to z 0. The Check*ForTransporter
 * methods move gc.destinationTransporter and the cursor to another tile whose layer-0 code in
 * gc.tileData is 20, so whatever they leave there is where ExitTransporter lands. Each hazard
 * handler sets its own death flag, then calls PlayerFailed(position), sets gc.failOnLadder and
 * calls gc.PlayerFailed, in that order.
 */
using UnityEngine;
using System.Collections;

public partial class playerController : MonoBehaviour {
/// <summary>
/// Coroutine that yields every frame and does nothing while gc.gameplayPaused. playerX is read
/// once, so the x target stays fixed for the whole walk.
/// </summary>
public virtual IEnumerator EnterTransporter () {
	int transpX = playerX;
	playerStatus = transporting;
	// The loop below runs only while this flag holds; clearing it anywhere else ends the walk
	// without starting ExitTransporter.
	enteringTransporter= true;
	leavingTransporter=false;
	audio.PlayOneShot (transporterSound);
	
		while (enteringTransporter) {
			if (!gc.gameplayPaused) {
				// Turns toward y 180 by at most 30 degrees a frame and snaps once within 30: from
				// y 0 that gives 30, 60, 90, 120, 150, then 180 on the sixth frame.
				if (transform.eulerAngles.y!=180) {
					Vector3 angles = transform.eulerAngles;
					if (Mathf.Abs(transform.eulerAngles.y-180)<30) {
					angles.y=180;
					}
					else if (transform.eulerAngles.y<180) 
						angles.y+=30;
					else
						angles.y-=30;
					transform.eulerAngles = angles;
				}
				// The crate test is Unity's object-exists check. The animation is cross-faded only
				// when it isn't already playing, so it isn't restarted every frame.
				if (crateOwned && !animation.IsPlaying("runningWithCrate")) {
					animation.CrossFade("runningWithCrate", 0.3f);
					if (crateOwned!=null)
					crateOwned.BroadcastMessage("RunWithCrate");
				}
				if (!crateOwned && !animation.IsPlaying("running"))
					animation.CrossFade("running", 0.3f);
				// Eases x toward the column centre transpX*4 by a quarter of the remaining gap
				// each frame: with transpX 3 and x 13, x goes 12.75, then 12.5625, and so on,
				// approaching 12 without landing on it.
				Vector3 position = rigidbody.transform.position;
				if (transform.position.x>transpX*4)			
					position.x-=((transform.position.x-(transpX*4))*0.25f);
				else if (transform.position.x<transpX*4)			
					position.x+=(((transpX*4)-transform.position.x)*0.25f);
				// Forward speed is twice playerMoveDistance per second, scaled by Time.deltaTime
				// so it doesn't depend on frame rate.
				position.z+=2*playerMoveDistance*Time.deltaTime;
				rigidbody.transform.position = position;
				// ExitTransporter is started before this coroutine's last yield; the loop then
				// ends because enteringTransporter is now false.
				if (rigidbody.transform.position.z>=4.5f) {
					enteringTransporter=false;
					StartCoroutine(ExitTransporter());
				}
			}
			yield return null;
		}
}

/// <summary>
/// Coroutine that places the player at the chosen transporter and walks it back along -z to z 0,
/// then returns it to idle.
/// </summary>
public virtual IEnumerator ExitTransporter() {
	int transpX;
	int transpY;
	// Arrives at the transporter chosen while the button was held.
	transpX= (int)gc.destinationTransporter.transform.position.x;
	transpY= (int)gc.destinationTransporter.transform.position.y;
	// The casts truncate the world position and the divisions are integer divisions, so RoundToInt
	// gets a whole number already: x 14 gives 14/4 = 3.
	playerX=Mathf.RoundToInt(transpX/4);
	playerY=Mathf.RoundToInt(transpY/7);
	playerStatus = transporting;
	leavingTransporter = true;
	// Facing y 0 and starting at z 4.5 (the depth where EnterTransporter stopped) at the
	// destination's truncated x and y.
	Vector3 angles = transform.eulerAngles;
	angles.y = 0;
	transform.eulerAngles = angles;
	transform.position = new Vector3(transpX,transpY,4.5f);
	while (leavingTransporter) {
			if (!gc.gameplayPaused) {
				if (crateOwned && !animation.IsPlaying("runningWithCrate")) {
					animation.CrossFade("runningWithCrate", 0.1f);
					if (crateOwned!=null)
					crateOwned.BroadcastMessage("RunWithCrate");
				} else if (!crateOwned && !animation.IsPlaying("running")) 					animation.CrossFade("running", 0.1f);
				Vector3 position = rigidbody.transform.position;
				// Walks back along -z at the same speed as the entry walk.
				position.z-=2*playerMoveDistance*Time.deltaTime;
				rigidbody.transform.position = position;
				// Ends on the first frame z is at or below 0; z isn't snapped, so it can finish
				// slightly below 0.
				if (rigidbody.transform.position.z<=0) {
					if (crateOwned) {
						animation.CrossFade("idleWithCrate", 0.1f);
						if (crateOwned!=null)
							crateOwned.BroadcastMessage("PlayerIdleAnim");
					}
					else
						animation.CrossFade("idle", 0.1f);
					// Only the z euler angle is zeroed here; y was already set to 0 when the trip
					// began.
					Vector3 idleAngles = transform.eulerAngles;
					idleAngles.z = 0;
					transform.eulerAngles = idleAngles;
					// Clearing the flag makes the loop exit after this frame's yield; status,
					// GoIdle and currentAnim all leave the player idle.
					leavingTransporter=false;
					playerStatus=idle;
					GoIdle();
					currentAnim="idle";
				}
			}
			yield return null;
	}
}

/// <summary>
/// Plays the zap sound and sets zapped before the shared failure calls; unlike the other hazard
/// handlers here it leaves the collider enabled.
/// </summary>
public virtual void PlayerZapped() {
	audio.PlayOneShot (zappedSound);
	zapped=true;
	PlayerFailed(transform.position);
	// Every hazard handler in this file sets gc.failOnLadder to 1 just before gc.PlayerFailed.
	gc.failOnLadder=1;

	gc.PlayerFailed();

}

/// <summary>
/// Turns this object's collider off before reporting the failure.
/// </summary>
public virtual void PlayerCrushed() {
		print ("player crushed");
		crushed=true;
		gameObject.collider.enabled=false;
		PlayerFailed(transform.position);
		gc.failOnLadder=1;
		gc.PlayerFailed();
}

/// <summary>
/// A carried crate is dropped through DropCrate first. Then the camera shakes and the explosion
/// plays. The y angle 180+90+90 is 360, the same facing as 0.
/// </summary>
public virtual void CrateHitPlayer(GameObject theCrate) {
	if (crateOwned)
		DropCrate();
	gc.ShakeCamera(1,1);
	audio.PlayOneShot (explosionSound);
	Vector3 angles = transform.eulerAngles;
	angles.y = 180+90+90;
	transform.eulerAngles = angles;
	crated=true;
	collider.enabled=false;
	PlayerFailed(transform.position);
	gc.failOnLadder=1;
	gc.PlayerFailed();
}

public virtual void MeteorHitPlayer(GameObject theMeteor) {
	// Only a carried crate named "crateArmed" reacts: the meteor is destroyed, the crate gets
	// PlayerSetOffCrate, and it is unparented and released. The player still fails afterwards. Any
	// other carried crate stays attached.
	if (crateOwned && crateOwned.name=="crateArmed") {
			gc.ShakeCamera(1,1);
			theMeteor.SendMessage("DestroyMeteor");
			crateOwned.SendMessage("PlayerSetOffCrate");
			crateOwned.transform.parent=null;
			crateOwned=null;	
	}
	// Turns to y 270 when the meteor's x is greater than the player's, otherwise to 90, equal x
	// included.
	Vector3 angles = transform.eulerAngles;
	if (theMeteor.transform.position.x>transform.position.x)
		angles.y = 270;
	else
		angles.y = 90;
	transform.eulerAngles = angles;
	collider.enabled=false;
	meteored=true;
	PlayerFailed(transform.position);
	gc.failOnLadder=1;
	gc.PlayerFailed();
}

public virtual void PlayerBombed() {
	// The crate is only unparented and released; it gets no DropCrate call or message.
	if (crateOwned) {
		crateOwned.transform.parent=null;
		crateOwned=null;
	}
	collider.enabled=false;
	bombed=true;
	PlayerFailed(transform.position);
	gc.failOnLadder=1;
	gc.PlayerFailed();
}

/// <summary>
/// Clears touchingLeftEdge when the player is right of objectX and touchingRightEdge when left of
/// it. For example, player x 9 and objectX 8 clear the left flag. At equal x neither flag changes.
/// </summary>
public virtual void CollisionCleared(int objectX) {
	if (transform.position.x>objectX) 
			if (touchingLeftEdge) touchingLeftEdge=false;
	if (transform.position.x<objectX) 
			if (touchingRightEdge) touchingRightEdge=false;
}

/// <summary>
/// Picks the next transporter upward from gc.destinationTransporter's tile in four passes, each
/// stopping at its first hit. The first pass checks rows above, nearest first, within two columns
/// either side. The second checks those rows at three or more columns away. The third and fourth
/// wrap round to rows from 0 up to just below the current row, with the same near then far test. A
/// hit replaces gc.destinationTransporter with gc.tileObject at that tile and moves the cursor over
/// it; with no hit, both stay as they were. The current row is never searched.
/// </summary>
public virtual void CheckUpForTransporter() {
	bool found=false;
	// Exactly one of the four direction flags is left set.
	transporterUp=true;
	transporterDown=false;
	transporterLeft=false;
	transporterRight=false;
	// World to tile is x/4 and y/7, rounded: a transporter at (8, 14) is tile (2, 2). The cursor
	// goes back to tile*4 and tile*7+2.5.
	int transpTileX = Mathf.RoundToInt(gc.destinationTransporter.transform.position.x/4);
	int transpTileY = Mathf.RoundToInt(gc.destinationTransporter.transform.position.y/7);
	for (int i=transpTileY+1;i<gc.maxY;i++) {
		// The breaks inside the column loop leave only that loop, so this test is what stops the
		// row scan after a hit.
		if (found) break;
		int pos=i;
		if (pos>gc.maxY-1) break;
		// A tile is a transporter when layer 0 of gc.tileData holds 20; row 0 can never be chosen
		// because of pos!=0.
		if (gc.tileData[transpTileX,pos,0]==20) if(pos!=0) {
			found = true;
			print ("here");
			gc.destinationTransporter = gc.tileObject[transpTileX,pos];
			cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3(transpTileX*4,((pos*7)+2.5f),0);
			break;
		}
		if (!found) {	
			// Each row is checked left 1, right 1, left 2, right 2, so nearer columns and the left
			// side win ties. From tile (2,2), row 3 is checked at columns 2, 1, 3, then 4; column
			// 0 fails the >0 guard. The bounds test sits before the tileData read, and columns 0
			// and maxX-1 are never examined.
			for ( int k=1; k<=2; k++) {
				if (!found) if ((transpTileX-k)>0) if (gc.tileData[transpTileX-k,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-k,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-k)*4,((pos*7)+2.5f),0);

						break;
					}
				if (!found) if ((transpTileX+k)<gc.maxX-1) if (gc.tileData[transpTileX+k,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+k,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+k)*4,((pos*7)+2.5f),0);

						break;
					}
			}
		}
	}
	// Runs only if no row above had a near hit, so a near hit several rows up beats a far one a
	// single row up. Column offsets run from 3 to maxX-2, left before right at each offset.
	if (! found) 
		for (int j=transpTileY+1;j<gc.maxY;j++) {
			if (found) break;
			int diagPos=j;
			if (diagPos>gc.maxY-1) break;
			for ( int m=3; m<gc.maxX-1; m++) {
				if ((transpTileX-m)>0) if (gc.tileData[transpTileX-m,diagPos,0]==20)
					if(diagPos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-m,diagPos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-m)*4,((diagPos*7)+2.5f),0);
	
						break;
					}
				if ((transpTileX+m)<gc.maxX-1) if (gc.tileData[transpTileX+m,diagPos,0]==20)
					if(diagPos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+m,diagPos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+m)*4,((diagPos*7)+2.5f),0);
	
						break;
					}

			}
		}

	// Wrap-around pass: rows from 0 up to just below the current row, lowest first. Row 0 is
	// scanned but rejected by pos!=0.
	for (int o=0;o<transpTileY;o++) {
		if (found) break;
		int pos=o;
		if (pos>gc.maxY-1) break;
		if (gc.tileData[transpTileX,pos,0]==20) if(pos!=0) {
			found = true;
			print ("here");
			gc.destinationTransporter = gc.tileObject[transpTileX,pos];
				cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3(transpTileX*4,((pos*7)+2.5f),0);
			break;
		}
		if (!found) {
			for ( int n=1; n<=2; n++) {
				if (!found) if ((transpTileX-n)>0) if (gc.tileData[transpTileX-n,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-n,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-n)*4,((pos*7)+2.5f),0);
	
						break;
					}
				if (!found) if ((transpTileX+n)<gc.maxX-1) if (gc.tileData[transpTileX+n,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+n,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+n)*4,((pos*7)+2.5f),0);
	
						break;
					}
			}
		}
	}
	// This row loop has no found test of its own; after a hit the remaining rows are still walked,
	// but every check is skipped by !found.
	if (! found) {
		for (int p=0;p<transpTileY;p++) {
			int diagPos=p;
			if (diagPos>gc.maxY-1) return;
				for ( int q=3; q<gc.maxX-1; q++) {
					if (!found) if ((transpTileX-q)>0) if (gc.tileData[transpTileX-q,diagPos,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[transpTileX-q,diagPos];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((transpTileX-q)*4,((diagPos*7)+2.5f),0);
							break;
						}
					if (!found) if ((transpTileX+q)<gc.maxX-1) if (gc.tileData[transpTileX+q,diagPos,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[transpTileX+q,diagPos];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((transpTileX+q)*4,((diagPos*7)+2.5f),0);
	
							break;
						}
				}
		}
	}
}

/// <summary>
/// Same four passes as CheckUpForTransporter, reversed. Rows below are scanned from the nearest
/// down to 0, and the wrap-around runs from the top row maxY-1 down to just above the current row.
/// Row 0 still can't be chosen, and the current row is never searched.
/// </summary>
public virtual void CheckDownForTransporter() {
	bool found=false;
	transporterUp=false;
	transporterDown=true;
	transporterLeft=false;
	transporterRight=false;
	int transpTileX = Mathf.RoundToInt(gc.destinationTransporter.transform.position.x/4);
	int transpTileY = Mathf.RoundToInt(gc.destinationTransporter.transform.position.y/7);
	for (int i=transpTileY-1;i>=0;i--) {
		if (found) break;
		int pos=i;
		if (pos<0) break;
		if (gc.tileData[transpTileX,pos,0]==20) if(pos!=0){
			found = true;
			print ("here");
			gc.destinationTransporter = gc.tileObject[transpTileX,pos];
			cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3(transpTileX*4,((pos*7)+2.5f),0);
			break;
		}
		if (!found) {	
		// These prints write to the console once per row, and then once for every left-side tile
		// checked, with its tile code.
		print ("checking 2, left and right");
			for ( int k=1; k<=2; k++) {
				if (!found) if ((transpTileX-k)>0) {
					print ("x:"+(transpTileX-k)+" y:"+pos+" tile:"+gc.tileData[transpTileX-k,pos,0]);
					if (gc.tileData[transpTileX-k,pos,0]==20)if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-k,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-k)*4,((pos*7)+2.5f),0);
	
						break;
					}
					}
				if (!found) if ((transpTileX+k)<gc.maxX-1) if (gc.tileData[transpTileX+k,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+k,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+k)*4,((pos*7)+2.5f),0);
	
						break;
					}
			}
		}
	}
	// Far columns only after every lower row failed the near test, nearest row first.
	if (! found) 
		for (int j=transpTileY-1;j>=0;j--) {
			if (found) break;
			int diagPos=j;
			if (diagPos<0) break;
			for ( int m=3; m<gc.maxX-1; m++) {
				if ((transpTileX-m)>0) if (gc.tileData[transpTileX-m,diagPos,0]==20)
					if(diagPos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-m,diagPos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-m)*4,((diagPos*7)+2.5f),0);
	
						break;
					}
				if ((transpTileX+m)<gc.maxX-1) if (gc.tileData[transpTileX+m,diagPos,0]==20)
					if(diagPos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+m,diagPos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+m)*4,((diagPos*7)+2.5f),0);
	
						break;
					}

			}
		}

	// Wrap-around starts at the top row and moves down toward the current row.
	for (int o=gc.maxY-1;o>transpTileY;o--) {
		if (found) break;
		int pos=o;
		if (pos<0) break;
		if (gc.tileData[transpTileX,pos,0]==20) if(pos!=0){
			found = true;
			print ("here");
			gc.destinationTransporter = gc.tileObject[transpTileX,pos];
			cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3(transpTileX*4,((pos*7)+2.5f),0);
			break;
		}
		if (!found) {
			for ( int n=1; n<=2; n++) {
				if (!found) if ((transpTileX-n)>0) if (gc.tileData[transpTileX-n,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX-n,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX-n)*4,((pos*7)+2.5f),0);
	
						break;
					}
				if (!found) if ((transpTileX+n)<gc.maxX-1) if (gc.tileData[transpTileX+n,pos,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[transpTileX+n,pos];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((transpTileX+n)*4,((pos*7)+2.5f),0);
	
						break;
					}
			}
		}
	}
	// As in the upward search, remaining rows are walked after a hit, with every check skipped by
	// !found.
	if (! found) {
		for (int p=gc.maxY-1;p>transpTileY;p--) {
			int diagPos=p;
			if (diagPos<0) return;
				for ( int q=3; q<gc.maxX-1; q++) {
					if (!found) if ((transpTileX-q)>0) if (gc.tileData[transpTileX-q,diagPos,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[transpTileX-q,diagPos];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((transpTileX-q)*4,((diagPos*7)+2.5f),0);
							break;
						}
					if (!found) if ((transpTileX+q)<gc.maxX-1) if (gc.tileData[transpTileX+q,diagPos,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[transpTileX+q,diagPos];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((transpTileX+q)*4,((diagPos*7)+2.5f),0);
	
							break;
						}
				}
		}
	}
}

/// <summary>
/// The same four-pass search turned sideways. It first scans columns to the left, nearest first,
/// checking rows within two above or below. Then it checks rows three or more away. Then it wraps
/// from the right-most column maxX-1 down to just right of the current one. Here pos!=0 rules out
/// column 0, and the row guards rule out row 0. The top row maxY-1 passes the &lt;maxY guard, and
/// unlike the vertical searches, column maxX-1 can be chosen in the wrap-around.
/// </summary>
public virtual void CheckLeftForTransporter() {
print ("checking left");
	bool found=false;
	transporterUp=false;
	transporterDown=false;
	transporterLeft=true;
	transporterRight=false;
	int transpTileX = Mathf.RoundToInt(gc.destinationTransporter.transform.position.x/4);
	int transpTileY = Mathf.RoundToInt(gc.destinationTransporter.transform.position.y/7);
	// Scans leftward from the column next to the current one; a hit in the current row beats one
	// two rows off in the same column.
	for (int i=transpTileX-1;i>=0;i--) {
		if (found) break;
		int pos=i;
		if (pos<0) break;
		if (gc.tileData[pos,transpTileY,0]==20) if(pos!=0) {
			print ("here");
			found = true;
			gc.destinationTransporter = gc.tileObject[pos,transpTileY];
			cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3((pos)*4,(transpTileY*7)+2.5f,0);
			break;
		}
		if (!found) {	
			for ( int k=1; k<=2; k++) {
				// In each column, row transpTileY-k is checked before transpTileY+k, nearer
				// offsets first; the bounds guard comes before the tileData read.
				if (!found) if ((transpTileY-k)>0) if (gc.tileData[pos,transpTileY-k,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[pos,transpTileY-k];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((pos)*4,((transpTileY-k)*7)+2.5f,0);
	
						break;
					}
				if (!found) if ((transpTileY+k)<gc.maxY) if (gc.tileData[pos,transpTileY+k,0]==20)
					if(pos!=0) {
					print ("here");
						found = true;
						gc.destinationTransporter = gc.tileObject[pos,transpTileY+k];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((pos)*4,((transpTileY+k)*7)+2.5f,0);
	
						break;
					}
			}
		}
	}
	// Far rows (offsets 3 to maxY-1) are tried only after every column to the left failed the near
	// test.
	if (! found) 
		for (int j=transpTileX-1;j>=0;j--) {
			if (found) break;
			int diagPos=j;
			if (diagPos<0) break;
			for ( int m=3; m<gc.maxY; m++) {
				if ((transpTileY-m)>0) if (gc.tileData[diagPos,transpTileY-m,0]==20)
					if(diagPos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[diagPos,transpTileY-m];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((diagPos)*4,((transpTileY-m)*7)+2.5f,0);
	
						break;
					}
				if ((transpTileY+m)<gc.maxY) if (gc.tileData[diagPos,transpTileY+m,0]==20)
					if(diagPos!=0) {
						print ("here");
						found = true;
						gc.destinationTransporter = gc.tileObject[diagPos,transpTileY+m];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((diagPos)*4,((transpTileY+m)*7)+2.5f,0);
	
						break;
					}

			}
		}

	// Wrap-around begins at the right-most column maxX-1 and walks left toward the current column.
	for (int o=gc.maxX-1;o>transpTileX;o--) {
		if (found) break;
		int pos=o;
		if (pos<0) break;
		if (gc.tileData[pos,transpTileY,0]==20) if(pos!=0) {
			found = true;
			print ("here");
			gc.destinationTransporter = gc.tileObject[pos,transpTileY];
			cursor.SetActiveRecursively(true);
			cursor.transform.position = new Vector3((pos)*4,(transpTileY*7)+2.5f,0);
			break;
		}
		if (!found) {
			for ( int n=1; n<=2; n++) {
				if (!found) if ((transpTileY-n)>0) if (gc.tileData[pos,transpTileY-n,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[pos,transpTileY-n];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((pos)*4,((transpTileY-n)*7)+2.5f,0);
	
						break;
					}
				if (!found) if ((transpTileY+n)<gc.maxY) if (gc.tileData[pos,transpTileY+n,0]==20)
					if(pos!=0) {
						found = true;
						print ("here");
						gc.destinationTransporter = gc.tileObject[pos,transpTileY+n];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3((pos)*4,((transpTileY+n)*7)+2.5f,0);
	
						break;
					}
			}
		}
	}
	// Final pass over the same right-hand columns with far rows; after a hit the loop keeps
	// walking but each check is skipped by !found.
	if (! found) {
		for (int p=gc.maxX-1;p>transpTileX;p--) {
			int diagPos=p;
			if (diagPos<0) return;
				for ( int q=3; q<gc.maxY; q++) {
					if (!found) if ((transpTileY-q)>0) if (gc.tileData[diagPos,transpTileY-q,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[diagPos,transpTileY-q];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((diagPos)*4,((transpTileY-q)*7)+2.5f,0);
							break;
						}
					if (!found) if ((transpTileY+q)<gc.maxY) if (gc.tileData[diagPos,transpTileY+q,0]==20)
						if(diagPos!=0) {
							found = true;
							print ("here");
							gc.destinationTransporter = gc.tileObject[diagPos,transpTileY+q];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3((diagPos)*4,((transpTileY+q)*7)+2.5f,0);
						
							break;
						}
				}
		}
	}
}
}
