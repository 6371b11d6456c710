/*
 * Holds playerController methods for four jobs: picking the next transporter tile for the cursor,
 * trimming one axis from the touch direction, freezing and restoring the player's animation clips,
 * and saving a run-length compressed copy of the recorded playback. CheckRightForTransporter reads
 * gc's tileData and tileObject grids and rewrites gc.destinationTransporter, which is also its own
 * starting point, so each call moves one step further through the level. UpdateDirectionFound
 * edits touchInput and then redraws the arrow through UpdateDirectionArrow. PausePlayer fills
 * animSpeed and UnpausePlayer reads it back, so a pause must come before the matching unpause.
 */
using UnityEngine;
using System.Linq;

public partial class playerController : MonoBehaviour 
{
	/// <summary>
	/// Searches columns to the right of the current destination for a cell whose layer-0 code is
	/// 20, then wraps to columns left of it. The first hit becomes gc.destinationTransporter and
	/// the cursor is placed over it. Columns are tried nearest first, and within a column the order
	/// is same row, one below, one above, two below, two above. A match within two rows anywhere to
	/// the right beats a farther-off row in a nearer column, because the wider row band is only
	/// searched after a full pass finds nothing. With no match, the destination and cursor stay
	/// unchanged.
	/// </summary>
	public virtual void CheckRightForTransporter()
	{
		bool stopSearch=false;
		// Only the right flag is set, whether or not a transporter is found.
		transporterUp=false; transporterDown=false; transporterLeft=false; transporterRight=true;
		// World position is turned into grid indices using a cell size of 4 by 7 units, the same
		// size used to place the cursor. For example, a position of (20, 14) gives searchX 5 and
		// searchY 2.
		int searchX = Mathf.RoundToInt(gc.destinationTransporter.transform.position.x/4);
		int searchY = Mathf.RoundToInt(gc.destinationTransporter.transform.position.y/7);
		//search right
		for (int i=(searchX+1); i<(gc.maxX-1); i++)//search right to the last level
		{
			if (stopSearch) break;
			int tempX = i;
			if (tempX>gc.maxX-1) break;
			// The tempX!=0 test means column 0 can never be chosen, even in the wrap-around
			// passes.
			if (gc.tileData[tempX, searchY, 0] == 20 && tempX!=0) 
			{
				print ("here1");
				stopSearch=true;
				gc.destinationTransporter=gc.tileObject[tempX, searchY];
				cursor.SetActiveRecursively(true);
				// The cursor sits 2.5 units above the bottom of the matched cell.
				cursor.transform.position = new Vector3(tempX*4, (searchY*7)+2.5f, 0);	
				break;
			}
			if (!stopSearch)
			{
				// This break only leaves the j loop; the outer loop stops on its next turn through
				// the stopSearch check.
				for (int j=1; j<=2; j++)
				{
					if (!stopSearch)
					{
						// The check uses searchY-j>0 and not >=0, so row 0 is never a candidate.
						if (searchY-j>0 && gc.tileData[tempX, searchY-j, 0] == 20 && tempX!=0) 
						{
							print ("here2");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY-j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY-j)*7)+2.5f, 0);
							break;
						}
					}
					if (!stopSearch)
					{
						if(searchY+j<gc.maxY && gc.tileData[tempX, searchY+j, 0] == 20 && tempX!=0) 
						{
							print ("here3");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY+j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY+j)*7)+2.5f, 0);
							break;
						}
					}
				}
			}
		}
		if (!stopSearch)
		{
			// This is the second pass to the right and runs only when no match was found within
			// two rows. It tries distances of 3 or more rows, alternating below and above for each
			// distance.
			for (int i=(searchX+1); i<(gc.maxX-1); i++)//search right to the last level but above and below
			{
				if (stopSearch) break;
				int tempX = i;
				if (tempX>gc.maxX-1) break;
				for (int j=3; j<(gc.maxY); j++)
				{
					if (searchY-j>0 && gc.tileData[tempX, searchY-j, 0] == 20 && tempX!=0) 
					{
						print ("here4");
						stopSearch=true;
						gc.destinationTransporter=gc.tileObject[tempX, searchY-j];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3(tempX*4, ((searchY-j)*7)+2.5f, 0);
						break;
					}
					if(searchY+j<gc.maxY && gc.tileData[tempX, searchY+j, 0] == 20 && tempX!=0) 
					{
						print ("here5");
						stopSearch=true;
						gc.destinationTransporter=gc.tileObject[tempX, searchY+j];
						cursor.SetActiveRecursively(true);
						cursor.transform.position = new Vector3(tempX*4, ((searchY+j)*7)+2.5f, 0);
						break;
					}
				}
			}
		}
		//search from 0 back to where the transporter is located
		for (int i=0; i<searchX; i++)
		{
			if (stopSearch) break;
			int tempX = i;
			if (tempX>gc.maxX-1) break;
			if (gc.tileData[tempX, searchY, 0] == 20 && tempX!=0) 
			{
				print ("here6");
				stopSearch=true;
				gc.destinationTransporter=gc.tileObject[tempX, searchY];
				cursor.SetActiveRecursively(true);
				cursor.transform.position = new Vector3(tempX*4, (searchY*7)+2.5f, 0);	
				break;
			}
			if (!stopSearch)
			{
				for (int j=1; j<=2; j++)
				{
					if (!stopSearch)
					{
						if (searchY-j>0 && gc.tileData[tempX, searchY-j, 0] == 20 && tempX!=0) 
						{
							print ("here7");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY-j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY-j)*7)+2.5f, 0);
							break;
						}
					}
					if (!stopSearch)
					{
						if(searchY+j<gc.maxY && gc.tileData[tempX, searchY+j, 0] == 20 && tempX!=0) 
						{
							print ("here8");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY+j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY+j)*7)+2.5f, 0);
							break;
						}
					}
				}
			}
		}
		if (!stopSearch)
		{
			// There is no stopSearch break at this loop level, but every inner test is gated on
			// stopSearch, so later columns cannot overwrite a match.
			for (int i=0; i<searchX; i++)//search from 0 to where the transporter is located but above and below
			{
				int tempX = i;
				if (tempX>gc.maxX-1) return;
				for (int j=3; j<(gc.maxY); j++)
				{
					if (!stopSearch)
					{
						if (searchY-j>0 && gc.tileData[tempX, searchY-j, 0] == 20 && tempX!=0) 
						{
							print ("here9");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY-j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY-j)*7)+2.5f, 0);
							break;
						}
					}
					if (!stopSearch)
					{
						if(searchY+j<gc.maxY && gc.tileData[tempX, searchY+j, 0] == 20 && tempX!=0) 
						{
							print ("here10");
							stopSearch=true;
							gc.destinationTransporter=gc.tileObject[tempX, searchY+j];
							cursor.SetActiveRecursively(true);
							cursor.transform.position = new Vector3(tempX*4, ((searchY+j)*7)+2.5f, 0);
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes one axis from the current touch direction. A removeDir of 1 clears the value-1 part
	/// of touchInput.directionFound and the y axis, and 2 clears the value-2 part and the x axis.
	/// For example, directionFound 3 with removeDir 1 becomes 2. A removeDir of 0, or any other
	/// value, changes nothing.
	/// </summary>
	public virtual void UpdateDirectionFound(int removeDir)
	{
		int directionFound;
		directionFound=touchInput.directionFound;
		switch (removeDir)
		{
		case 0:
			break;
		case 1:
			if (directionFound==1) touchInput.directionFound = 0;
			if (directionFound==3) touchInput.directionFound = 2;

			break;
		case 2:
			if (directionFound==2) touchInput.directionFound = 0;
			if (directionFound==3) touchInput.directionFound = 1;
			break;
		}
		if (removeDir==1)
		{
			// Moving the start point to the drag point resets the drag distance on that axis to
			// zero, so the removed direction is not picked up again straight away.
			touchInput.controllerStart.y=touchInput.controllerDrag.y;
			upPressed=false;
			downPressed=false;
			UpdateDirectionArrow();		
		}
		if (removeDir==2)
		{
			touchInput.controllerStart.x=touchInput.controllerDrag.x;
			rightPressed=false;
			leftPressed=false;
			UpdateDirectionArrow();		
		}
	}
	
	/// <summary>
	/// Builds a bit mask from the four pressed flags (up 1, down 2, left 4, right 8) and places and
	/// orients playerArrow for each single or diagonal direction. A negative scale component
	/// mirrors the arrow. Combinations with no case, such as 3 (up and down), leave the arrow
	/// visible with its last transform.
	/// </summary>
	public virtual void UpdateDirectionArrow()
	{
		int arrowMask;
		arrowMask = 0;
		if (upPressed) arrowMask = 1;
		if (downPressed) arrowMask += 2;
		if (leftPressed) arrowMask += 4;
		if (rightPressed) arrowMask += 8;	
		playerArrow.active=true;

		switch (arrowMask)
		{
		case 0:
			// A mask of 0 hides the arrow, which undoes the activation done just before the
			// switch.
			playerArrow.active=false;
			break;
		case 1://up
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (0,6.75f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,-90);
			playerArrow.transform.localScale = new Vector3(.3f,.3f,.3f);
			break;
		case 2://down
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (0,-1.25f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,90);
			playerArrow.transform.localScale = new Vector3(.3f,-.3f,.3f);
			break;
		case 4://left
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (-2.75f,2.5f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,0);
			playerArrow.transform.localScale = new Vector3(-.3f,.3f,.3f);
			break;
		case 8://right
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (2.75f,2.5f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,0);
			playerArrow.transform.localScale = new Vector3(.3f,.3f,.3f);
			break;
		case 5://up left
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (-1.3f,6f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,45);
			playerArrow.transform.localScale = new Vector3(-.3f,.3f,.3f);
			break;
		case 9://up right
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (1.3f,6f,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,-45);
			playerArrow.transform.localScale = new Vector3(.3f,.3f,.3f);
			break;
		case 6://down left
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (-1.3f,0,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,-90-135);
			playerArrow.transform.localScale = new Vector3(.3f,-.3f,.3f);
			break;
		case 10://down right
			playerArrow.active=true;
			playerArrow.transform.localPosition = new Vector3 (1.3f,0,-1);
			playerArrow.transform.localEulerAngles=new Vector3(0,180,45);
			playerArrow.transform.localScale = new Vector3(.3f,.3f,.3f);
			break;
		}
	}
	
	/// <summary>
	/// Freezes every listed clip by saving its speed into animSpeed and setting the speed to 0.
	/// Clips already at 0 are not recorded.
	/// </summary>
	public virtual void PausePlayer()
	{
		playerPaused=true;
		// Zeroing all 28 slots first keeps speeds saved during an earlier pause from being
		// restored to clips that were not running. animSpeed must hold at least 28 entries.
		for (int i=0; i<28; i++) animSpeed[i]=0;
		if (animation["idle"].speed !=0) {animSpeed[0]=animation["idle"].speed; animation["idle"].speed=0;}
		if (animation["running"].speed !=0) {animSpeed[1]=animation["running"].speed; animation["running"].speed=0;}
		if (animation["climbing"].speed !=0) {animSpeed[2]=animation["climbing"].speed; animation["climbing"].speed=0;}
		if (animation["sliding"].speed !=0) {animSpeed[3]=animation["sliding"].speed; animation["sliding"].speed=0;}
		if (animation["idleButtonPress"].speed !=0) {animSpeed[4]=animation["idleButtonPress"].speed; animation["idleButtonPress"].speed=0;}
		if (animation["runningButtonPress"].speed !=0) {animSpeed[5]=animation["runningButtonPress"].speed; animation["runningButtonPress"].speed=0;}
		if (animation["pushingCrateRight"].speed !=0) {animSpeed[6]=animation["pushingCrateRight"].speed; animation["pushingCrateRight"].speed=0;}
		if (animation["pushingCrateRightIntro"].speed !=0) {animSpeed[7]=animation["pushingCrateRightIntro"].speed; animation["pushingCrateRightIntro"].speed=0;}
		if (animation["draggingCrate"].speed !=0) {animSpeed[8]=animation["draggingCrate"].speed; animation["draggingCrate"].speed=0;}
		if (animation["draggingCrateIntro"].speed !=0) {animSpeed[9]=animation["draggingCrateIntro"].speed; animation["draggingCrateIntro"].speed=0;}
		if (animation["fallingBackward"].speed !=0) {animSpeed[10]=animation["fallingBackward"].speed; animation["fallingBackward"].speed=0;}
		if (animation["enterLevel"].speed !=0) {animSpeed[11]=animation["enterLevel"].speed; animation["enterLevel"].speed=0;}
		if (animation["runningWithCrate"].speed !=0) {animSpeed[12]=animation["runningWithCrate"].speed; animation["runningWithCrate"].speed=0;}
		if (animation["idleWithCrate"].speed !=0) {animSpeed[13]=animation["idleWithCrate"].speed; animation["idleWithCrate"].speed=0;}
		if (animation["droppingCrate"].speed !=0) {animSpeed[14]=animation["droppingCrate"].speed; animation["droppingCrate"].speed=0;}
		if (animation["pickUpCrate"].speed !=0) {animSpeed[15]=animation["pickUpCrate"].speed; animation["pickUpCrate"].speed=0;}
		if (animation["idleButtonPressWithCrate"].speed !=0) {animSpeed[16]=animation["idleButtonPressWithCrate"].speed; animation["idleButtonPressWithCrate"].speed=0;}
		if (animation["placingCrateInHolder"].speed !=0) {animSpeed[17]=animation["placingCrateInHolder"].speed; animation["placingCrateInHolder"].speed=0;}
		if (animation["playerSlammedAndKickedAway"].speed !=0) {animSpeed[18]=animation["playerSlammedAndKickedAway"].speed; animation["playerSlammedAndKickedAway"].speed=0;}
		if (animation["playerSlammedAndKickedAway_freeFalling"].speed !=0) {animSpeed[19]=animation["playerSlammedAndKickedAway_freeFalling"].speed; animation["playerSlammedAndKickedAway_freeFalling"].speed=0;}
		if (animation["upTube"].speed !=0) {animSpeed[20]=animation["upTube"].speed; animation["upTube"].speed=0;}
		if (animation["upTubeWithCrate"].speed !=0) {animSpeed[21]=animation["upTubeWithCrate"].speed; animation["upTubeWithCrate"].speed=0;}
		if (animation["downTube"].speed !=0) {animSpeed[22]=animation["downTube"].speed; animation["downTube"].speed=0;}
		if (animation["downTubeWithCrate"].speed !=0) {animSpeed[23]=animation["downTubeWithCrate"].speed; animation["downTubeWithCrate"].speed=0;}
		if (animation["playerCaughtOnLadderFromAbove"].speed !=0) {animSpeed[24]=animation["playerCaughtOnLadderFromAbove"].speed; animation["playerCaughtOnLadderFromAbove"].speed=0;}
		if (animation["playerCaughtOnLadderFromBelow"].speed !=0) {animSpeed[25]=animation["playerCaughtOnLadderFromBelow"].speed; animation["playerCaughtOnLadderFromBelow"].speed=0;}
		if (animation["playerCaughtOnLadderFreefall"].speed !=0) {animSpeed[26]=animation["playerCaughtOnLadderFreefall"].speed; animation["playerCaughtOnLadderFreefall"].speed=0;}
		if (animation["playerCaughtStandingFromAbove"].speed !=0) {animSpeed[27]=animation["playerCaughtStandingFromAbove"].speed; animation["playerCaughtStandingFromAbove"].speed=0;}
	}
	
	/// <summary>
	/// Restores clip speeds from animSpeed, using the same index for each clip as PausePlayer. A
	/// slot holding 0 is skipped, so a clip that was stopped before the pause stays stopped. Any
	/// new clip needs the same index in both methods.
	/// </summary>
	public virtual void UnpausePlayer()
	{
		playerPaused=false;
		if (animSpeed[0]!=0) animation["idle"].speed=animSpeed[0];
		if (animSpeed[1]!=0) animation["running"].speed=animSpeed[1];
		if (animSpeed[2]!=0) animation["climbing"].speed=animSpeed[2];
		if (animSpeed[3]!=0) animation["sliding"].speed=animSpeed[3];
		if (animSpeed[4]!=0) animation["idleButtonPress"].speed=animSpeed[4];
		if (animSpeed[5]!=0) animation["runningButtonPress"].speed=animSpeed[5];
		if (animSpeed[6]!=0) animation["pushingCrateRight"].speed=animSpeed[6];
		if (animSpeed[7]!=0) animation["pushingCrateRightIntro"].speed=animSpeed[7];
		if (animSpeed[8]!=0) animation["draggingCrate"].speed=animSpeed[8];
		if (animSpeed[9]!=0) animation["draggingCrateIntro"].speed=animSpeed[9];
		if (animSpeed[10]!=0) animation["fallingBackward"].speed=animSpeed[10];
		if (animSpeed[11]!=0) animation["enterLevel"].speed=animSpeed[11];
		if (animSpeed[12]!=0) animation["runningWithCrate"].speed=animSpeed[12];
		if (animSpeed[13]!=0) animation["idleWithCrate"].speed=animSpeed[13];
		if (animSpeed[14]!=0) animation["droppingCrate"].speed=animSpeed[14];
		if (animSpeed[15]!=0) animation["pickUpCrate"].speed=animSpeed[15];
		if (animSpeed[16]!=0) animation["idleButtonPressWithCrate"].speed=animSpeed[16];
		if (animSpeed[17]!=0) animation["placingCrateInHolder"].speed=animSpeed[17];
		if (animSpeed[18]!=0) animation["playerSlammedAndKickedAway"].speed=animSpeed[18];
		if (animSpeed[19]!=0) animation["playerSlammedAndKickedAway_freeFalling"].speed=animSpeed[19];
		if (animSpeed[20]!=0) animation["upTube"].speed=animSpeed[20];
		if (animSpeed[21]!=0) animation["upTubeWithCrate"].speed=animSpeed[21];
		if (animSpeed[22]!=0) animation["downTube"].speed=animSpeed[22];
		if (animSpeed[23]!=0) animation["downTubeWithCrate"].speed=animSpeed[23];
		if (animSpeed[24]!=0) animation["playerCaughtOnLadderFromAbove"].speed=animSpeed[24];
		if (animSpeed[25]!=0) animation["playerCaughtOnLadderFromBelow"].speed=animSpeed[25];
		if (animSpeed[26]!=0) animation["playerCaughtOnLadderFreefall"].speed=animSpeed[26];
		if (animSpeed[27]!=0) animation["playerCaughtStandingFromAbove"].speed=animSpeed[27];
	}
	
	/// <summary>
	/// Run-length encodes playbackRecording, a comma-separated list of integers, and saves the
	/// result under the PlayerPrefs key "solution". A run of n &gt; 1 equal values becomes
	/// "-n,value," and a single value is written as "value,". For example, "5,5,5,7," becomes
	/// "-3,5,7," and "7,5,5," becomes "7,-2,5,". An empty recording saves an empty string.
	/// </summary>
	public virtual void CompressSolution()
	{
		int scanIndex = 0;
		int tokenStart = 0;
		// The value -1 means no value has been seen yet, so nothing is written for the first token
		// until a later token or the end of the input.
		int lastNum = -1;
		int numOfTimesFound = 1;
		int value=0;
		
		compressedGameplaySolution=string.Empty;
		
		for (scanIndex=tokenStart; scanIndex<playbackRecording.Length; scanIndex++)
		{
			// A token is only parsed when its closing comma is reached, so any characters after
			// the last comma are ignored.
			if (playbackRecording.Substring(scanIndex,1)==",")
			{
				// int.Parse throws if a token is empty or not numeric, for example with two commas
				// in a row.
				value=int.Parse(playbackRecording.Substring(tokenStart, (scanIndex-tokenStart)));
				if (lastNum==value)
				{
					numOfTimesFound++;
					// A run that lasts to the final comma is only written here, because no later
					// differing token will come along to flush it.
					if (scanIndex==playbackRecording.Length-1) compressedGameplaySolution=compressedGameplaySolution+"-"+numOfTimesFound+","+lastNum+",";
				}			
				else
				{
					if (numOfTimesFound==1)
					{
						if (lastNum!=-1) compressedGameplaySolution=compressedGameplaySolution+lastNum+",";
						lastNum=value;
					}
					else
					{
						compressedGameplaySolution=compressedGameplaySolution+"-"+numOfTimesFound+","+lastNum+",";
						numOfTimesFound=1;
						lastNum=value;
					}
					// When the last token differs from the one before it, the branch above has
					// just made it lastNum, and it is written here so it is not lost.
					if ((scanIndex==playbackRecording.Length-1) && lastNum!=-1) compressedGameplaySolution=compressedGameplaySolution+lastNum+",";
				}
				tokenStart=scanIndex+1;
			}
		}
		print ("Compressed solution:"+compressedGameplaySolution);
		PlayerPrefs.SetString("solution",compressedGameplaySolution);
	}
	
	/// <summary>
	/// The crate is only cleared when it is the one currently stored, so a different crate that has
	/// since taken its place stays.
	/// </summary>
	public virtual void RemoveCrateAvailable(GameObject crateObject)
	{
		if (crateObject==crateAvailable) crateAvailable=null;
	}
	
	public virtual void StopPlayingSolution()
	{
		print ("STOP PLAYING SOLUTION");
		gc.playbackMessage.active=false;
		// All playback inputs are cleared so that no replayed direction or button stays held after
		// playback ends.
		upPB=false;
		downPB=false;
		leftPB=false;
		rightPB=false;
		buttonPB=false;
		global::gc.joystickActive=false;
		playingSolution=false;
	}

	public virtual void PlayExplosionSound(float theVolume)
	{
		// PlayOneShot lets overlapping explosions play together without cutting off the clip the
		// source is already playing. theVolume scales the clip's volume.
		audio.PlayOneShot(explosionSound, theVolume);
	}
}
