/*
 * Handles the player's physics contacts and trigger volumes, and moves the player along ladders,
 * poles and the floor. Each collision and trigger handler checks the other object's name. The
 * handlers set the status (running, climbing or sliding) and freeze the rigidbody on one axis.
 * They snap the height to the floor line playerY * 7 and keep counts of the ladder, pole,
 * computer, crate and treadmill pieces being touched, which the exit handlers lower and clamp at
 * zero. Robots and obstacles can set off an armed crate the player carries, and a robot can end
 * the run, while ClimbUp, ClimbDown and RunRight each move the player one step and retarget the
 * camera.
 */
using System;
using UnityEngine;

public partial class playerController : MonoBehaviour
{
    /// <summary>
    /// Checks the name of the hit object, and only the first matching branch runs. A robot contact
    /// ends one of three ways: the carried armed crate goes off and the robot explodes, a scared or
    /// decoyed robot is sent away, or the player is caught.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collision)
	{
        bool exploded = false;
        string name = collision.gameObject.name;
        if (name == "robot")
        {
            // While robots are scared or a decoy is active, touching a robot is harmless unless
            // the player carries an armed crate.
            if ((gc.robotsScared || gc.decoyActive))
            {
                // The armed-crate case is the same in both robot branches. Setting exploded keeps
                // the send-away or capture below from also running after the blast.
                if (crateOwned && crateOwned.name == "crateArmed")
                {
                    crateOwned.SendMessage("PlayerSetOffCrate");
                    exploded = true;
                    // Turns the player toward the robot before the blast: 270 when the robot has
                    // the larger x, 90 otherwise. RunRight turns toward the same 270 heading.
                    if (collision.gameObject.transform.position.x > base.transform.position.x)
                    {
                        Vector3 eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 270;
                        base.transform.eulerAngles = eulerAngles;
                    }
                    else
                    {
                        Vector3 eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 90;
                        base.transform.eulerAngles = eulerAngles;
                    }
                    collision.gameObject.SendMessage("RobotExplodes");
                    PlayerBombed();
                }
                if (!exploded)
                {
                    collision.gameObject.SendMessage("GoAwayFromPlayer");
                }
            }
            else
            {
                // Without a scare or decoy, an armed crate still goes off first, and the player is
                // caught only when none does.
                if (crateOwned && crateOwned.name == "crateArmed")
                {
                    crateOwned.SendMessage("PlayerSetOffCrate");
                    exploded = true;
                    if (collision.gameObject.transform.position.x > base.transform.position.x)
                    {
                        Vector3 eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 270;
                        base.transform.eulerAngles = eulerAngles;
                    }
                    else
                    {
                        Vector3 eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 90;
                        base.transform.eulerAngles = eulerAngles;
                    }
                    collision.gameObject.SendMessage("RobotExplodes");
                    PlayerBombed();
                }
                if (!exploded)
                {
                    // Only on a ladder tile, and only when the robot is more than 0.5 units above
                    // or below. Then failOnLadder records the side: 1 when the robot is above, 2
                    // when it is below.
                    if (gc.tileData[playerX, playerY, 0] == ladder
                        && Mathf.Abs(collision.gameObject.transform.position.y - base.transform.position.y) > 0.5f)
                    {
                        if (collision.gameObject.transform.position.y > base.transform.position.y)
                        {
                            gc.failOnLadder = 1;
                        }
                        else
                        {
                            gc.failOnLadder = 2;
                        }
                    }
                    // The player's own fail handling runs first with the robot's position. Then
                    // the player's collider is destroyed so no more contacts arrive, and only
                    // after that are the robot and the game controller told.
                    PlayerFailed(collision.gameObject.transform.position);
                    Destroy(base.gameObject.collider);
                    collision.gameObject.SendMessage("CaughtPlayer", base.transform.position);
                    gc.PlayerFailed();
                }
            }
        }
        else if (name == "tubeBaseUpper" || name == "poleHalf")
        {
            // Abs is used because the status can carry a sign, so both signs of climbing or
            // sliding land here. Reaching a pole top switches to running, freezes Y instead of X
            // and snaps the height to playerY * 7; on tile row 3 the player lands at y = 21.
            if (Mathf.Abs(playerStatus) == climbing || Mathf.Abs(playerStatus) == sliding)
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                shadow.active = true;
                // Only the positive sliding status stops the sound; a negative one keeps it
                // playing.
                if (playerStatus == sliding)
                {
                    this.audio.Stop();
                }
                playerStatus = running;
                this.rigidbody.transform.position = new Vector3(this.rigidbody.transform.position.x, playerY * 7, this.rigidbody.transform.position.z);
                // The player keeps running only while autopilot or a held direction key carries it
                // on; otherwise it idles where it landed.
                if (!autoPilotActive && !leftPressed && !rightPressed)
                {
                    GoIdle();
                }
            }
            // This counts up even when the player is not climbing. OnCollisionExit lowers it again
            // for poleHalf and clamps it at zero.
            touchingPoleTop++;

        }
        else if (name == "ladderHalf")
        {
            // Lands the same way as the pole top, but with no sliding sound to stop.
            if (Mathf.Abs(playerStatus) == climbing || Mathf.Abs(playerStatus) == sliding)
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                shadow.active = true;
                playerStatus = running;
                this.rigidbody.transform.position = new Vector3(this.rigidbody.transform.position.x, playerY * 7, this.rigidbody.transform.position.z);
                if (!autoPilotActive && !leftPressed && !rightPressed)
                {
                    GoIdle();
                }
            }
            touchingLadderTop++;

        }
        else if (name == "floorTube" || name == "floorPole")
        {
            // Only sliding ends at a pole bottom; a climbing player is not stopped here.
            if (Mathf.Abs(playerStatus) == sliding)
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                shadow.active = true;
                if (playerStatus == sliding)
                {
                    this.audio.Stop();
                }
                playerStatus = running;
                this.rigidbody.transform.position = new Vector3(this.rigidbody.transform.position.x, playerY * 7, this.rigidbody.transform.position.z);
                if (!autoPilotActive && !leftPressed && !rightPressed)
                {
                    GoIdle();
                }
            }
            touchingPoleBottom++;

        }
        else if (name == "floorLadder")
        {
            // The shadow comes back on every ladder-bottom contact, whether or not the player is
            // climbing.
            shadow.active = true;
            if (Mathf.Abs(playerStatus) == climbing)
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                playerStatus = running;
                this.rigidbody.transform.position = new Vector3(this.rigidbody.transform.position.x, playerY * 7, this.rigidbody.transform.position.z);
                if (!autoPilotActive && !leftPressed && !rightPressed)
                {
                    GoIdle();
                }
                else if (targetX == playerX && targetY == playerY)
                {
                    GoIdle();
                }
            }
            // After the snap to playerY * 7, y is set again to the floor piece's own y, so the
            // floor piece decides the final height in every case.
            this.rigidbody.transform.position = new Vector3(this.rigidbody.transform.position.x, collision.gameObject.transform.position.y, this.rigidbody.transform.position.z);
            touchingLadderBottom++;
        }
        else if (name == "door" || name == "wall" || name == "crusher")
        {
            // Running into a door, wall or crusher with an armed crate sets the crate off. Unlike
            // the robot case, the edge flags below are still set afterwards.
            if (crateOwned && crateOwned.name == "crateArmed")
            {
                crateOwned.SendMessage("PlayerSetOffCrate");
                PlayerBombed();
            }
            // The side is judged by x alone. An obstacle with larger x blocks the right and any
            // other blocks the left, and autopilot is cancelled either way.
            if (collision.gameObject.transform.position.x > base.transform.position.x)
            {
                touchingRightEdge = true;
                autoPilotActive = false;
            }
            else
            {
                touchingLeftEdge = true;
                autoPilotActive = false;
            }
            UpdateDirectionFound(2);
        }
        else if (name == "floorSideRight")
        {
            // Floor side pieces name their side, so no position test is needed.
            UpdateDirectionFound(2);
            touchingRightEdge = true;
            autoPilotActive = false;
        }
        else if (name == "floorSideLeft")
        {
            UpdateDirectionFound(2);
            touchingLeftEdge = true;
            autoPilotActive = false;
        }
	}

    public virtual void OnCollisionStay(Collision collision)
	{

	}

    /// <summary>
    /// Undoes contact records made on entry. Each counter is decremented and then clamped to
    /// 0..1000, so an exit with no matching entry leaves it at zero instead of going negative.
    /// </summary>
    public virtual void OnCollisionExit(Collision collision)
	{
        // Any name containing "crate" is handled in this branch and never reaches the name checks
        // below.
        if (collision.gameObject.name.Contains("crate"))
        {
            if (collision.gameObject.name != "crateLocked")
            {
                touchingCrates--;
                touchingCrates = Mathf.Clamp(touchingCrates, 0, 1000);
                // Once no movable crate is touched, the stored crate height is reset to 0.
                if (touchingCrates == 0)
                {
                    crateLocationY = 0;
                }
            }
            else
            {
                // A locked crate acts like a wall, so leaving it clears the edge flag on its side,
                // judged by x.
                if (collision.gameObject.transform.position.x > base.transform.position.x)
                {
                    touchingRightEdge = false;
                }
                else
                {
                    touchingLeftEdge = false;
                }
                // If this locked crate was the owned crate, that hold and the robot-contact flag
                // are dropped, and the crate stops counting as touched.
                if (ownedCrate == collision.gameObject)
                {
                    ownedCrate = null;
                    robotTouchingOwnedCrate = false;
                    touchingCrates--;
                    touchingCrates = Mathf.Clamp(touchingCrates, 0, 1000);
                }
                touchingLockedCrate = 0;
            }
        }
        else
        {
            string name = collision.gameObject.name;
            if (name == "ladderHalf")
            {
                touchingLadderTop--;
                touchingLadderTop = Mathf.Clamp(touchingLadderTop, 0, 1000);
            }
            else if (name == "poleHalf")
            {
                touchingPoleTop--;
                touchingPoleTop = Mathf.Clamp(touchingPoleTop, 0, 1000);
            }
            else
            {
                if (name == "floorPole")
                {
                    touchingPoleBottom--;
                    touchingPoleBottom = Mathf.Clamp(touchingPoleBottom, 0, 1000);
                    return;
                }

                if (name == "floorLadder")
                {
                    touchingLadderBottom--;
                    touchingLadderBottom = Mathf.Clamp(touchingLadderBottom, 0, 1000);
                }
                else
                {
                    // Leaving a door, wall or crusher clears only the flag for the side it lies
                    // on. An obstacle on the other side keeps its flag.
                    if (name == "door" || name == "wall" || name == "crusher")
                    {
                        if (collision.gameObject.transform.position.x > base.transform.position.x)
                        {
                            touchingRightEdge = false;
                        }
                        else
                        {
                            touchingLeftEdge = false;
                        }
                        return;
                    }
                    if (name == "floorSideRight")
                    {
                        touchingRightEdge = false;
                        return;
                    }
                    if (name == "floorSideLeft")
                    {
                        touchingLeftEdge = false;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Triggers are mapped to grid cells by dividing x by 4 and y by 7 and rounding. For example, a
    /// trigger at (13, 20) falls in cell (3, 3), since 13/4 = 3.25 and 20/7 is about 2.86. These
    /// cells index gc.tileData.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
	{
        float tileX = Mathf.Round(other.gameObject.transform.position.x / 4);
        float tileY = Mathf.Round(other.gameObject.transform.position.y / 7);
        string name = other.gameObject.name;
        if (name == "cursorGroup")
        {
            other.gameObject.SetActiveRecursively(false);
        }
        else if (name == "crateArmed" || name == "crateGroup")
        {
            // A crate becomes available only while the player runs or stands within 0.2 of the
            // floor line playerY * 7. A player climbing between floors cannot take it.
            if (Mathf.Abs(playerStatus) == running || Mathf.Abs(base.transform.position.y - (playerY * 7)) <= 0.2f)
            {
                crateAvailable = other.gameObject;
                other.SendMessage("PlayerInRangeTrue");
                // The pick-up flare lights only when no crate is already held.
                if (!crateOwned)
                {
                    other.SendMessage("TurnFlareOn");
                }
            }
        }
        else if (name == "ladderMidwayGap")
        {
            touchingLadderMiddle++;
        }
        else if (name == "computer")
        {
            // Records the computer and its cell, and registers the player with it. It then flashes
            // the colour held in layer 1 of that cell.
            computerContact1 = other.gameObject;
            touchingComputer++;
            touchingComputerX = (int)tileX;
            touchingComputerY = (int)tileY;
            computerContact1.BroadcastMessage("AddPlayerObject", base.gameObject);
            colorIndicatorGroup.BroadcastMessage("FlashColorStart", gc.tileData[(int)tileX, (int)tileY, 1]);
            computerContact1.BroadcastMessage("TurnOnFlare");
        }
        else if (name == "powerUp")
        {
            // In a cell whose layer 0 holds 21, the power-up flare lights only if a crate is held;
            // in any other cell it always lights.
            if (gc.tileData[(int)tileX, (int)tileY, 0] == 21)
            {
                if (crateOwned)
                {
                    other.gameObject.BroadcastMessage("TurnOnFlare");
                }
            }
            else
            {
                other.gameObject.BroadcastMessage("TurnOnFlare");
            }
        }
        else if (name == "gapBeam")
        {
            currentGap = other.gameObject;
            other.gameObject.BroadcastMessage("AddContact");
        }
        else if (name == "trigger")
        {
            // The layer 1 value sent to the controller comes from the player's own cell, not the
            // trigger's.
            gc.ProcessComputerPress(gc.tileData[playerX, playerY, 1]);
            other.gameObject.SendMessage("ActivateTrigger");
        }
        else if (name == "zapper")
        {
            PlayerZapped();
        }
        else if (name == "treadmill")
        {
            // Each treadmill entered restarts the sidewalk sound at normal pitch. Its position is
            // stored in the slot for the new count: the first treadmill goes into slot 0 and a
            // second into slot 1, which RunRight and OnTriggerExit read.
            this.audio.clip = sidewalkSound;
            this.audio.pitch = 1f;
            this.audio.Play();
            onTreadmill++;
            treadmillLocation[onTreadmill - 1] = other.gameObject.transform.position;
        }
        else if (name == "crateCage0" || name == "crateCage1" || name == "crateCage2" || name == "crateCage3"
            || name == "crateCage4" || name == "crateCage5" || name == "crateCage6" || name == "crateCage7"
            || name == "crateCage8")
        {
            // Remembers the cage and tells any held crate to light its flare for it.
            crateCageObject = other.gameObject;
            if (crateOwned)
            {
                crateOwned.SendMessage("CrateCageFlareOn", other.gameObject);
            }
        }
        else if (name == "coin")
        {
            // The pitch is picked at random between 0.95 and 1.05, so repeated coin sounds differ
            // slightly.
            this.audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
            this.audio.PlayOneShot(coinSound);
            gc.coinsCollected++;
            other.gameObject.SendMessage("CollectCoin");
        }
	}

    /// <summary>
    /// Refreshes crate availability while the player is inside the range. Here an idle status
    /// qualifies where OnTriggerEnter needs running, so a player who stops beside a crate can still
    /// take it.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
	{string name = other.gameObject.name;
        if (name == "crateArmed" || name == "crateGroup")
        {
            if (Mathf.Abs(playerStatus) == idle || Mathf.Abs(base.transform.position.y - (playerY * 7)) <= 0.2f)
            {
                crateAvailable = other.gameObject;
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
	{
        string name = other.gameObject.name;
        if (name == "crateArmed" || name == "crateGroup")
        {
            // Only the crate that is currently available is cleared, so leaving a second crate's
            // range does not drop one still in reach. The flare goes off for every crate left.
            if (crateAvailable == other.gameObject)
            {
                crateAvailable = null;
                other.SendMessage("PlayerInRangeFalse");
            }
            other.SendMessage("TurnFlareOff");
        }
        else if (name == "ladderMidwayGap")
        {
            touchingLadderMiddle--;
            touchingLadderMiddle = Mathf.Clamp(touchingLadderMiddle, 0, 100);
            return;
        }
        else if (name == "computer")
        {
            other.gameObject.BroadcastMessage("TurnOffFlare");
            touchingComputer--;
            touchingComputer = Mathf.Clamp(touchingComputer, 0, 100);
            // The colour to stop comes from the player's current cell, while OnTriggerEnter
            // started it from the computer's cell.
            colorIndicatorGroup.BroadcastMessage("FlashColorStop", gc.tileData[playerX, playerY, 1]);
            return;
        }
        else if (name == "powerUp")
        {
            other.gameObject.BroadcastMessage("TurnOffFlare");
        }
        else if (name == "gapBeam")
        {
            currentGap = null;
            other.gameObject.BroadcastMessage("RemoveContact");
        }
        else if (name == "treadmill")
        {
            onTreadmill--;
            // With one treadmill still touched, slot 1 is copied into slot 0 when slot 0 held the
            // one left, because RunRight reads slot 0 when the count is 1.
            if (onTreadmill != 0)
            {
                if (treadmillLocation[0] == other.gameObject.transform.position) treadmillLocation[0] = treadmillLocation[1];
            }
            else
            {
                // The sound stops only when no treadmill is left.
                this.audio.Stop();
            }
        }
        else if (name == "crateCage0" || name == "crateCage1" || name == "crateCage2" || name == "crateCage3"
            || name == "crateCage4" || name == "crateCage5" || name == "crateCage6" || name == "crateCage7"
            || name == "crateCage8")
        {
            // Forgets the cage and turns its flare off.
            crateCageObject = null;
            other.gameObject.SendMessage("TurnFlareOff");
        }
	}

    /// <summary>
    /// Releases a computer the player can no longer use. It stops the flash for the computer's own
    /// cell and clears whichever contact slot holds that computer. It then lowers touchingComputer,
    /// clamped at zero.
    /// </summary>
    public virtual void UpdateDisabledComputer(GameObject computer)
	{
        float tileX = Mathf.Round(computer.transform.position.x / 4);
        float tileY = Mathf.Round(computer.transform.position.y / 7);
        colorIndicatorGroup.BroadcastMessage("FlashColorStop", gc.tileData[(int)tileX, (int)tileY, 1]);
        if (computer == computerContact1)
        {
            computerContact1 = null;
        }
        if (computer == computerContact2)
        {
            computerContact2 = null;
        }
        touchingComputer--;
        touchingComputer = Mathf.Clamp(touchingComputer, 0, 100);
	}

    public virtual void ClimbUp()
	{
        // The first call of a climb switches modes: X is frozen instead of Y, and the player faces
        // 180 at climbingLocationX. The climbing animation fades in, the shadow hides and any held
        // crate is dropped; later calls skip this and only move.
        if (playerStatus != climbing)
        {
            this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            playerStatus = climbing;
            Vector3 eulerAngles = base.transform.eulerAngles;
            eulerAngles.y = 180;
            base.transform.eulerAngles = eulerAngles;
            Vector3 position = this.rigidbody.transform.position;
            position.x = climbingLocationX;
            this.rigidbody.transform.position = position;
            this.animation.CrossFade("climbing", 0.1f);
            currentAnim = "climbing";
            shadow.active = false;
            if (crateOwned)
            {
                DropCrate();
            }
        }
        // Each call rises by half of playerMoveDistance per second of frame time. With
        // playerMoveDistance 10 and a 0.02 s frame, that is 0.1 units.
        lastVertical = 1;
        Vector3 position2 = this.rigidbody.transform.position;
        position2.y = this.rigidbody.transform.position.y + ((playerMoveDistance * 0.5f) * Time.deltaTime);
        this.rigidbody.transform.position = position2;
        this.animation["climbing"].speed = 1.5f;
        // At a tile marked atTop, autopilot ends the climb once y is above playerY * 7 - 0.2 and
        // the player is in the target column. It freezes Y again, snaps the height to playerY * 7
        // and goes idle.
        if (gc.tileData[playerX, playerY, 2] == atTop)
        {
            if ((((playerY * 7) - base.transform.position.y) < 0.2f) && autoPilotActive)
            {
                if (playerX == targetX)
                {
                    this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                    playerStatus = running;
                    position2 = this.rigidbody.transform.position;
                    position2.y = playerY * 7;
                    this.rigidbody.transform.position = position2;
                    GoIdle();
                }
            }
        }
        cameraTargetScript.UpdateTarget(1);
	}

    /// <summary>
    /// Works like ClimbUp, with the same first-call mode switch, but moves downward.
    /// </summary>
    public virtual void ClimbDown()
	{
        if (playerStatus != climbing)
        {
            this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            playerStatus = climbing;
            Vector3 eulerAngles = base.transform.eulerAngles;
            eulerAngles.y = 180;
            base.transform.eulerAngles = eulerAngles;
            Vector3 position = this.rigidbody.transform.position;
            position.x = climbingLocationX;
            this.rigidbody.transform.position = position;
            this.animation.CrossFade("climbing", 0.1f);
            currentAnim = "climbing";
            shadow.active = false;
            if (crateOwned)
            {
                DropCrate();
            }
        }
        lastVertical = 1;
        Vector3 position2 = this.rigidbody.transform.position;
        position2.y = this.rigidbody.transform.position.y - ((playerMoveDistance * 0.5f) * Time.deltaTime);
        this.rigidbody.transform.position = position2;
        // The negative speed plays the climbing animation backwards during the descent.
        this.animation["climbing"].speed = -1.5f;
        // At atBottom, autopilot stops once y is below playerY * 7 + 0.2 in the target column,
        // snapping the height to the floor line.
        if (gc.tileData[playerX, playerY, 2] == atBottom)
        {
            if ((((base.transform.position.y - (playerY * 7)) < 0.2f) && autoPilotActive) && (playerX == targetX))
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                playerStatus = running;
                position2 = this.rigidbody.transform.position;
                position2.y = playerY * 7;
                this.rigidbody.transform.position = position2;
                GoIdle();
            }
        }
        // The camera is given 1 for climbing up, 2 for climbing down and 4 for running right.
        cameraTargetScript.UpdateTarget(2);
	}

    /// <summary>
    /// Runs one step to the right. While a transporter is being chosen, it idles instead and does
    /// nothing else.
    /// </summary>
    public virtual void RunRight()
	{
        if (selectingTransporter)
        {
            GoIdle();
        }
        else
        {
            // Turns toward a heading of 270 a step at a time. A heading of 90 snaps to 0, and 0
            // becomes 350. Headings above 270 lose 20 per call and headings below gain 20, clamped
            // at 270, so from 90 the calls give 0, 350, 330, 310, 290, 270.
            if (Mathf.Abs(base.transform.eulerAngles.y - 90) < 0.2f)
            {
                Vector3 eulerAngles = base.transform.eulerAngles;
                eulerAngles.y = 0;
                base.transform.eulerAngles = eulerAngles;
            }
            else if (base.transform.eulerAngles.y != 270)
            {
                if (base.transform.eulerAngles.y == 0)
                {
                    Vector3 eulerAngles = base.transform.eulerAngles;
                    eulerAngles.y = 350;
                    base.transform.eulerAngles = eulerAngles;
                }
                else if (base.transform.eulerAngles.y > 270)
                {
                    Vector3 eulerAngles = base.transform.eulerAngles;
                    eulerAngles.y = base.transform.eulerAngles.y - 20;
                    base.transform.eulerAngles = eulerAngles;
                    if (base.transform.eulerAngles.y < 270)
                    {
                        eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 270;
                        base.transform.eulerAngles = eulerAngles;
                    }
                }
                else
                {
                    Vector3 eulerAngles = base.transform.eulerAngles;
                    eulerAngles.y = base.transform.eulerAngles.y + 20;
                    base.transform.eulerAngles = eulerAngles;
                    if (base.transform.eulerAngles.y > 270)
                    {
                        eulerAngles = base.transform.eulerAngles;
                        eulerAngles.y = 270;
                        base.transform.eulerAngles = eulerAngles;
                    }
                }
            }
            // From any other status the player switches to running: the shadow shows, the sliding
            // sound stops if sliding, and Y is frozen instead of X.
            if (playerStatus != running)
            {
                shadow.active = true;
                if (playerStatus == sliding)
                {
                    this.audio.Stop();
                }
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
                playerStatus = running;
            }
            if (crateOwned != null)
            {
                // The animation changes only when currentAnim differs, so repeated calls do not
                // restart it.
                if (currentAnim != "runningWithCrate")
                {
                    // If a pick-up tween is still moving the crate, it is stopped and the crate is
                    // placed on the player at once.
                    if (pickingUpCrate)
                    {
                        iTween.Stop(crateOwned);
                        crateOwned.transform.position = base.transform.position;
                        crateOwned.BroadcastMessage("DisableShadowNow");
                    }
                    this.animation.Play("runningWithCrate");
                    currentAnim = "runningWithCrate";
                    if (crateOwned != null)
                    {
                        crateOwned.BroadcastMessage("RunWithCrate");
                    }
                }
            }
            else if (currentAnim != "running")
            {
                this.animation.Play("running");
                currentAnim = "running";
            }
            // Movement depends on how many treadmills are touched. With none, x grows by 0.02 of
            // playerMoveDistance per call, not scaled by frame time, so playerMoveDistance 10
            // gives 0.2.
            int treadmillState = onTreadmill;
            if (treadmillState == 0)
            {
                Vector3 position = this.rigidbody.transform.position;
                position.x = this.rigidbody.transform.position.x + ((playerMoveDistance * 0.02f));
                this.rigidbody.transform.position = position;
            }
            else if (treadmillState == 1)
            {
                // On one treadmill, the player moves faster, by 0.03 of playerMoveDistance, but
                // only if that treadmill's cell holds 1 in layer 3. Otherwise the step adds
                // nothing.
                if (gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4), (int)Mathf.Round(treadmillLocation[0].y / 7), 3] == 1)
                {
                    Vector3 position = this.rigidbody.transform.position;
                    position.x = this.rigidbody.transform.position.x + ((playerMoveDistance * 0.03f));
                    this.rigidbody.transform.position = position;
                }
            }
            else if (gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4), (int)Mathf.Round(treadmillLocation[0].y / 7), 3] == gc.tileData[(int)Mathf.Round(treadmillLocation[1].x / 4), (int)Mathf.Round(treadmillLocation[1].y / 7), 3])
            {
                // With two or more treadmills, slots 0 and 1 are compared. The player moves only
                // when both cells hold the same layer 3 value and that value is 1.
                if (gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4), (int)Mathf.Round(treadmillLocation[0].y / 7), 3] == 1)
                {
                    Vector3 position = this.rigidbody.transform.position;
                    position.x = this.rigidbody.transform.position.x + ((playerMoveDistance * 0.03f));
                    this.rigidbody.transform.position = position;
                }
            }
            cameraTargetScript.UpdateTarget(4);
        }
	}
}
