/*
 * Drives the player's movement, animation and state changes for a tile grid whose cells are 4
 * units wide and 7 units tall, as the divisions by 4 and 7 show. Most methods read and write the
 * same shared state: playerStatus, currentAnim, the transform's yaw, crateOwned and the autopilot
 * fields. The states are running, sliding, climbing, idle, failed and disabled. The directional
 * input handlers store requests in requestedDirection, requestedHoriz and requestedVert. A manual
 * crossfade pair blends currentAnim into newAnim, and coroutines handle the volume fade, the free
 * fall and autopilot moves. RunLeft, GoSliding and GoIdle call cameraTargetScript, which
 * ConnectToTarget looks up.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

public partial class playerController : MonoBehaviour
{
    /// <summary>
    /// Each call moves the player one fixed step left, playerMoveDistance * 0.02, without
    /// Time.deltaTime. When a transporter is being selected, the call only goes idle.
    /// </summary>
    public virtual void RunLeft()
    {
        if (selectingTransporter) GoIdle();
        else
        {
            // A yaw within 0.2 of 270 snaps straight to 0. Any other yaw is eased toward 90 by 20
            // degrees per call and clamped so it cannot overshoot. For example, yaw 150 goes to
            // 130, 110, then 90. Yaw 0 goes to 20, 40, 60, 80, then 100, which is clamped to 90.
            if (Mathf.Abs(this.transform.eulerAngles.y - 270) < 0.2f)
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 0;
                this.transform.eulerAngles = angles;
            }
            else if (this.transform.eulerAngles.y != 90) if (this.transform.eulerAngles.y > 90)
                    {
                        Vector3 angles = this.transform.eulerAngles;
                        angles.y = this.transform.eulerAngles.y - 20;
                        this.transform.eulerAngles = angles;
                        {
                            if (this.transform.eulerAngles.y < 90)
                            {
                                angles = this.transform.eulerAngles;
                                angles.y = 90;
                                this.transform.eulerAngles = angles;
                            }
                        }
                    }
                    else
                    {
                        Vector3 angles = this.transform.eulerAngles;
                        angles.y = this.transform.eulerAngles.y + 20;
                        this.transform.eulerAngles = angles;
                        {
                            if (this.transform.eulerAngles.y > 90)
                            {
                                angles = this.transform.eulerAngles;
                                angles.y = 90;
                                this.transform.eulerAngles = angles;
                            }
                        }
                    }
            // This block runs only on entry to running. It shows the shadow and stops the sliding
            // audio. It then freezes rotation and Y/Z position, so the rigidbody can only move
            // along X.
            if (playerStatus != running)
            {
                shadow.active = true;
                if (playerStatus == sliding) this.audio.Stop();
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
                playerStatus = running;
            }
            if (crateOwned != null)
            {
                if (currentAnim != "runningWithCrate")
                {
                    // If a pickup tween is still moving the crate, the tween is stopped and the
                    // crate is snapped onto the player before the crate-running clip starts.
                    if (pickingUpCrate)
                    {
                        iTween.Stop(crateOwned);
                        crateOwned.transform.position = this.transform.position;
                        crateOwned.BroadcastMessage("DisableShadowNow");
                    }
                    this.animation.Play("runningWithCrate");
                    currentAnim = "runningWithCrate";
                    if (crateOwned != null) crateOwned.BroadcastMessage("RunWithCrate");
                }
            }
            else if (currentAnim != "running")
            {
                this.animation.Play("running");
                currentAnim = "running";
            }
            // With onTreadmill 0 the player moves freely. With 1, the player moves a larger 0.03
            // step only while layer 3 of gc.tileData at the first treadmill cell is -1. With any
            // other value, both recorded treadmill cells must hold -1. A cell is found by rounding
            // world x / 4 and y / 7, so location (8, 14) maps to [2, 2].
            int treadmillState = onTreadmill;
            if (treadmillState == 0)
            {
                Vector3 position = this.rigidbody.transform.position;
                position.x = this.rigidbody.transform.position.x - playerMoveDistance * 0.02f;
                this.rigidbody.transform.position = position;
            }
            else if (treadmillState == 1)
            {
                if (gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4f), (int)Mathf.Round(treadmillLocation[0].y / 7f), 3] == -1)
                {
                    Vector3 position = this.rigidbody.transform.position;
                    position.x = this.rigidbody.transform.position.x - playerMoveDistance * 0.03f;
                    this.rigidbody.transform.position = position;
                }
            }
            else if (gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4f), (int)Mathf.Round(treadmillLocation[0].y / 7f), 3] == gc.tileData[(int)Mathf.Round(treadmillLocation[1].x / 4f), (int)Mathf.Round(treadmillLocation[1].y / 7f), 3] && gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4f), (int)Mathf.Round(treadmillLocation[0].y / 7f), 3] == -1)
            {
                Vector3 position = this.rigidbody.transform.position;
                position.x = this.rigidbody.transform.position.x - playerMoveDistance * 0.03f;
                this.rigidbody.transform.position = position;
            }
            this.cameraTargetScript.UpdateTarget(3);
        }
    }

    /// <summary>
    /// Turns the player toward yaw 0, then either plays the climbing clip or moves the player
    /// vertically through a tube. Unlike RunLeft, the vertical speed here is scaled by
    /// Time.deltaTime: half of playerMoveDistance per second.
    /// </summary>
    public virtual void GoSliding()
    {
        shadow.active = false;
        this.cameraTargetScript.UpdateTarget(0);
        // Unity reports eulerAngles.y in 0 to 360. A yaw of 180 or more is stepped up by 30 toward
        // 360, and a smaller yaw is stepped down by 30. A yaw within 30 of 0 then snaps to 0. For
        // example, 90 goes to 60, 30, then 0. A yaw of 350 becomes 380, which reads back as 20 and
        // snaps to 0 in the same call.
        if (this.gameObject.transform.eulerAngles.y != 0)
        {
            if (this.gameObject.transform.eulerAngles.y > 0)
            {
                if (this.gameObject.transform.eulerAngles.y >= 180)
                {
                    Vector3 angles = this.gameObject.transform.eulerAngles;
                    angles.y = this.gameObject.transform.eulerAngles.y + 30;
                    this.gameObject.transform.eulerAngles = angles;
                }
                else
                {
                    Vector3 angles = this.gameObject.transform.eulerAngles;
                    angles.y = this.gameObject.transform.eulerAngles.y - 30;
                    this.gameObject.transform.eulerAngles = angles;
                }
            }
            if (this.gameObject.transform.eulerAngles.y < 0)
            {
                Vector3 angles = this.gameObject.transform.eulerAngles;
                angles.y = this.gameObject.transform.eulerAngles.y + 30;
                this.gameObject.transform.eulerAngles = angles;
            }
            if (Mathf.Abs(this.gameObject.transform.eulerAngles.y) < 30)
            {
                Vector3 angles = this.gameObject.transform.eulerAngles;
                angles.y = 0;
                this.gameObject.transform.eulerAngles = angles;
            }
        }
        // The inner if/else is complete, so the following else if binds to this outer tile test.
        // The tile equal to goingUp is handled first, and only other tiles reach the climbingPole
        // == 1 check.
        if (gc.tileData[playerX, playerY, 3] == goingUp)
            if (climbingPole == -1)
            {
                if (!this.animation.IsPlaying("climbing"))
                {
                    // A speed of -1 plays the climbing clip backwards. With climbingPole 1 on
                    // other tiles, the clip plays forwards.
                    this.animation["climbing"].speed = -1f;
                    this.animation.CrossFade("climbing", 0.1f);
                    currentAnim = "climbing";
                    UpdateDirectionFound(2);
                }
            }
            else
            {
                // The tube entry step runs only while currentAnim is not "sliding". The position
                // change below runs on every call.
                if (currentAnim != "sliding")
                {
                    UpdateDirectionFound(2);
                    GoIntoTube();
                }
                Vector3 position = this.rigidbody.transform.position;
                position.y = this.rigidbody.transform.position.y + playerMoveDistance * 0.5f * Time.deltaTime;
                this.rigidbody.transform.position = position;
            }
        else if (climbingPole == 1)
        {
            if (!this.animation.IsPlaying("climbing"))
            {
                this.animation["climbing"].speed = 1f;
                this.animation.CrossFade("climbing", 0.1f);
                currentAnim = "climbing";
                UpdateDirectionFound(2);
            }
        }
        else
        {
            if (currentAnim != "sliding")
            {
                UpdateDirectionFound(2);
                GoIntoTube();
            }
            Vector3 position = this.rigidbody.transform.position;
            position.y = this.rigidbody.transform.position.y - playerMoveDistance * 0.5f * Time.deltaTime;
            this.rigidbody.transform.position = position;
        }
    }

    /// <summary>
    /// Cancels autopilot and clears both autopilot axes before any other step. The rest depends on
    /// whether the player is on a treadmill and, if not, on playerStatus.
    /// </summary>
    public virtual void GoIdle()
    {
        this.cameraTargetScript.UpdateTarget(0);
        if (autoPilotActive) autoPilotActive = false;
        autoPilotHoriz = 0;
        autoPilotVert = 0;
        // On a treadmill the player drifts by playerMoveDistance * 0.01 times the value of the
        // first treadmill cell, so the cell's sign sets the direction. For example, a cell value
        // of -1 with playerMoveDistance 10 shifts x by -0.1 per call.
        if (onTreadmill != 0)
        {
            Vector3 position = this.rigidbody.transform.position;
            position.x = this.rigidbody.transform.position.x + playerMoveDistance * 0.01f * gc.tileData[(int)Mathf.Round(treadmillLocation[0].x / 4f), (int)Mathf.Round(treadmillLocation[0].y / 7f), 3];
            this.rigidbody.transform.position = position;
            if (this.transform.eulerAngles.y != 0)
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 0;
                this.transform.eulerAngles = angles;
            }
            playerStatus = idleRunning;
            // The idle crossfade starts only when no idle or pickup clip is already playing. This
            // keeps repeated calls from restarting the fade or cutting a pickup short. currentAnim
            // becomes "idle" even when the crate variant is chosen.
            if (!this.animation.IsPlaying("idle") && !this.animation.IsPlaying("idleWithCrate") && !this.animation.IsPlaying("pickUpCrate"))
            {
                if (crateOwned != null)
                {
                    this.animation.CrossFade("idleWithCrate", 0.1f);
                    crateOwned.BroadcastMessage("PlayerIdleAnim");
                }
                else
                    this.animation.CrossFade("idle", 0.1f);
                currentAnim = "idle";
            }
        }
        else
        {
            int status = playerStatus;
            // Failed, hiding and transporting players are left untouched.
            if (status == failed || status == hiding || status == transporting) return;
            if (status == running || status == idleRunning)
            {
                // Any yaw other than exactly 180 is reset to 0, so a player facing 180 keeps that
                // facing when stopping.
                if (this.transform.eulerAngles.y != 180)
                {
                    Vector3 angles = this.transform.eulerAngles;
                    angles.y = 0;
                    this.transform.eulerAngles = angles;
                }
                playerStatus = idleRunning;
                if (!this.animation.IsPlaying("idleButtonPress") && !this.animation.IsPlaying("placingCrateInHolder") && !this.animation.IsPlaying("idle") && !this.animation.IsPlaying("idleWithCrate") && !this.animation.IsPlaying("idleButtonPressWithCrate") && !this.animation.IsPlaying("pickUpCrate"))
                {
                    if (crateOwned != null)
                    {
                        this.animation.CrossFade("idleWithCrate", 0.1f);
                        crateOwned.BroadcastMessage("PlayerIdleAnim");
                    }
                    else
                        this.animation.CrossFade("idle", 0.1f);
                    currentAnim = "idle";
                }
            }
            else if (status == climbing || status == idleClimbing)
            {
                // Climbing stops by setting the climbing clip's speed to 0, which holds its
                // current pose instead of switching clips.
                playerStatus = idleClimbing;
                this.animation["climbing"].speed = 0f;
            }
            else
            {
                // Sliding states return here with no animation change. Any other status only falls
                // back to the plain idle clip.
                if (status == sliding || status == idleSliding) return;
                if (!this.animation.IsPlaying("idleButtonPress") && !this.animation.IsPlaying("idle") && !this.animation.IsPlaying("idleWithCrate"))
                {
                    this.animation.CrossFade("idle", 0.1f);
                    currentAnim = "idle";
                }
            }
        }
    }

    /// <summary>
    /// Chooses between ClimbUp and ClimbDown from the player's height relative to the nearest row
    /// line, which is a multiple of 7.
    /// </summary>
    public virtual void ChooseUpDown()
    {
        float rowLine = playerY * 7;
        // Adjusts the row line by one row height (7 units) when the position sits half a row or
        // more from it, so the comparison below uses the nearer row.
        if (!(this.rigidbody.transform.position.y - rowLine < 3.5f)) rowLine += 7;
        else if (!(rowLine - this.rigidbody.transform.position.y < 3.5f)) rowLine -= 7;
        // Above the line by more than 2 means climb up, above by 2 or less means climb down, below
        // by more than 5 means climb down, and otherwise climb up. Each move is gated by its
        // touchingLadder flag being 0. For example, with playerY 2 the line is 14: y 16.5 leads to
        // ClimbUp, y 15 to ClimbDown. At y 18.5 the line moves to 21, which is 2.5 below it, so
        // ClimbUp.
        if (this.rigidbody.transform.position.y > rowLine)
        {
            if (this.rigidbody.transform.position.y - rowLine > 2)
            {
                if (touchingLadderTop == 0) ClimbUp();
            }
            else if (touchingLadderBottom == 0) ClimbDown();
        }
        else if (!(rowLine - this.rigidbody.transform.position.y <= 5))
        {
            if (touchingLadderBottom == 0) ClimbDown();
        }
        else if (touchingLadderTop == 0) ClimbUp();
    }

    public virtual void PlayFootStepSound()
    {
        // Pitch is randomised by up to 5% per step so repeated footsteps vary. It is set on the
        // shared AudioSource, so it stays in effect for later clips played on that source.
        this.audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
        this.audio.PlayOneShot(footstepSound);
    }

    public virtual void PlayScurrySound()
    {
        // The scurry sound is only ever raised in pitch, by up to 10%.
        this.audio.pitch = UnityEngine.Random.Range(1f, 1.1f);
        this.audio.PlayOneShot(scurrySound);
    }

    public virtual void PlayLadderSound()
    {
        this.audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
        this.audio.PlayOneShot(ladderSound);
    }

    /// <summary>
    /// The first press of a direction stores its negated code in requestedDirection: -1 up, -2
    /// down, -3 left, -4 right. On later presses, the positive code is stored only when
    /// previousDirection already matches. Down, left and right also require requestedDirection not
    /// to be negative. The vertical or horizontal request is set on every call.
    /// </summary>
    public virtual void ProcessUp()
    {
        if (!previousUp)
        {
            requestedDirection = -1;
            previousUp = true;
        }
        else if (previousDirection == 1)
        {
            requestedDirection = 1;
            previousUp = true;
        }
        requestedVert = 1;
    }

    public virtual void ProcessDown()
    {
        if (!previousDown)
        {
            requestedDirection = -2;
            previousDown = true;
        }
        else if (previousDirection == 2 && requestedDirection > -1)
        {
            requestedDirection = 2;
            previousDown = true;
        }
        requestedVert = 2;
    }

    public virtual void ProcessLeft()
    {
        if (!previousLeft)
        {
            requestedDirection = -3;
            previousLeft = true;
        }
        else if (previousDirection == 3 && requestedDirection > -1)
        {
            requestedDirection = 3;
            previousLeft = true;
        }
        requestedHoriz = 3;
    }

    public virtual void ProcessRight()
    {
        if (!previousRight)
        {
            requestedDirection = -4;
            previousRight = true;
        }
        else if (previousDirection == 4 && requestedDirection > -1)
        {
            requestedDirection = 4;
            previousRight = true;
        }
        requestedHoriz = 4;
    }

    /// <summary>
    /// Blends the two clips with complementary weights. For example, 0.25 gives currentAnim 0.75
    /// and newAnim 0.25. Both names must exist as clips in the Animation component.
    /// </summary>
    public virtual void CrossFadeUpdate(float theCrossFade)
    {
        this.animation[currentAnim].weight = 1 - theCrossFade;
        this.animation[newAnim].weight = theCrossFade;
    }

    /// <summary>
    /// Ends a manual crossfade. The old clip is silenced, stopped and rewound, the new clip runs at
    /// full weight and speed, and newAnim becomes currentAnim. Any CrossFadeUpdate call after this
    /// would blend from the new clip.
    /// </summary>
    public virtual void CrossFadeComplete()
    {
        this.animation[currentAnim].weight = 0f;
        this.animation[currentAnim].speed = 0f;
        this.animation[currentAnim].time = 0f;
        this.animation[newAnim].weight = 1f;
        this.animation[newAnim].speed = 1f;
        currentAnim = newAnim;
        fadingAnim = false;
    }

    public virtual void ConnectToTarget()
    {
        // GameObject.Find returns null when no object has this name, so GetComponent would then
        // throw.
        UnityEngine.GameObject cameraTargetObject = UnityEngine.GameObject.Find("cameraTarget");
        this.cameraTargetScript = (cameraTarget)cameraTargetObject.GetComponent("cameraTarget");
    }

    /// <summary>
    /// Only the first matching cause is applied, in this order: crated, zapped, crushed, meteored,
    /// bombed, then the general caught case. Each branch clears playerIsActive, so a second call
    /// skips all branches. Hiding the cursor and dropping the crate at the end run on every call.
    /// </summary>
    public virtual void PlayerFailed(Vector3 robotPosition)
    {
        currentAnim = "failed";
        if (leavingTransporter) leavingTransporter = false;
        // A pod dropped by a failed player falls where it is; it is not put in a holder.
        crateCageObject = null;
        if (crated && playerIsActive)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            // Crated and zapped failures start the fall clip 0.15 seconds in, while crushed,
            // meteored and bombed play it from its current time.
            this.animation["fallingBackward"].time = 0.15f;
            this.animation.CrossFade("fallingBackward", 0.3f);
            Vector3 angles = this.transform.eulerAngles;
            angles.y = 180;
            this.transform.eulerAngles = angles;
            shadow.active = false;
        }
        else if (zapped && playerIsActive)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            this.animation["fallingBackward"].time = 0.15f;
            this.animation.CrossFade("fallingBackward", 0.3f);
            // A player facing about 90 is turned to 135; any other facing is set to 225.
            if (Mathf.Abs(this.transform.eulerAngles.y - 90) < 1)
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 135;
                this.transform.eulerAngles = angles;
            }
            else
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 225;
                this.transform.eulerAngles = angles;
            }
            shadow.active = false;
        }
        else if (crushed && playerIsActive)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            this.animation.CrossFade("fallingBackward", 0.3f);
            Vector3 angles = this.transform.eulerAngles;
            angles.y = 180;
            this.transform.eulerAngles = angles;
            shadow.active = false;
        }
        else if (meteored && playerIsActive)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            this.animation.CrossFade("fallingBackward", 0.3f);
            if (Mathf.Abs(this.transform.eulerAngles.y - 90) < 1)
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 135;
                this.transform.eulerAngles = angles;
            }
            else
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 225;
                this.transform.eulerAngles = angles;
            }
            shadow.active = false;
        }
        else if (bombed && playerIsActive)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            this.animation.CrossFade("fallingBackward", 0.3f);
            if (Mathf.Abs(this.transform.eulerAngles.y - 90) < 1)
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 135;
                this.transform.eulerAngles = angles;
            }
            else
            {
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 225;
                this.transform.eulerAngles = angles;
            }
            shadow.active = false;
        }
        else if (playerIsActive || playerIsStarting)
        {
            autoPilotActive = false;
            playerIsActive = false;
            enteringHiding = false;
            leavingHiding = false;
            playerStatus = failed;
            // If either ladder flag is set, ladder-caught clips play. failOnLadder values 1 and 2
            // slide the player to the column centre, x = playerX * 4, over 0.3 seconds. Otherwise
            // the crate is dropped and the player moves part way toward the robot: half the gap
            // when robotOnLadder is 1, otherwise three quarters. With the player at x 8 and the
            // robot at 12, that is 10 or 11.
            if (gc.failOnLadder != 0 || gc.robotOnLadder != 0)
            {
                if (gc.failOnLadder == 1)
                {
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(playerX * 4, this.transform.position.y, 0f), "time", 0.3f, "islocal", true));
                    this.animation.CrossFade("playerCaughtOnLadderFromAbove", 0.3f);
                    this.audio.PlayOneShot(playerCaughtFromAboveSound);
                }
                else
                    if (gc.failOnLadder == 2)
                    {
                        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(playerX * 4, this.transform.position.y, 0f), "time", 0.3f, "islocal", true));
                        this.animation.CrossFade("playerCaughtOnLadderFromBelow", 0.3f);
                        this.audio.PlayOneShot(playerCaughtFromBelowSound);
                    }
                    else
                    {
                        if (crateOwned) DropCrate();
                        if (gc.robotOnLadder == 1)
                        {
                            iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x + (robotPosition.x - this.transform.position.x) * 0.5f, this.transform.position.y, 0f), "time", 0.3f, "islocal", true));
                            this.animation.CrossFade("playerCaughtStandingFromAbove", 0.3f);
                            this.audio.PlayOneShot(playerCaughtFromAboveSound);
                        }
                        else
                        {
                            iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x + (robotPosition.x - this.transform.position.x) * 0.75f, this.transform.position.y, 0f), "time", 0.3f, "islocal", true));
                            this.animation.CrossFade("playerCaughtOnLadderFromBelow", 0.3f);
                            this.audio.PlayOneShot(playerCaughtFromBelowSound);
                        }
                    }
                // CompleteOthers makes the freefall clip start only after the caught clip
                // finishes.
                this.animation.PlayQueued("playerCaughtOnLadderFreefall", QueueMode.CompleteOthers);
                Vector3 angles = this.transform.eulerAngles;
                angles.y = 180;
                this.transform.eulerAngles = angles;
                shadow.active = false;
            }
            else
            {
                StartCoroutine(TurnPlayerToZero(30));
                this.animation.CrossFade("playerSlammedAndKickedAway", 0.3f);
                this.audio.PlayOneShot(playerCaughtSound);
                shadow.active = false;
                this.animation.PlayQueued("playerSlammedAndKickedAway_freeFalling", QueueMode.CompleteOthers);
                // The player is tweened onto the robot's position unless already there.
                if (robotPosition != this.transform.position) iTween.MoveTo(this.gameObject, iTween.Hash("position", robotPosition, "time", 0.3f, "islocal", true));
            }
        }
        this.cursor.SetActiveRecursively(false);
        if (crateOwned) DropCrate();
    }

    public virtual void DisablePlayer()
    {
        // When the editorInUse preference reads "true", the recorded playback is printed and then
        // compressed.
        if (PlayerPrefs.GetString("editorInUse", "false") == "true")
        {
            print("Solution:" + playbackRecording);
            CompressSolution();
        }
        // Status is compared by absolute value here, so a negated status code counts the same. A
        // sliding player's audio fades out, and any player neither sliding nor climbing is shown
        // idle at yaw 0.
        if (Mathf.Abs(playerStatus) == sliding) StartCoroutine(FadeVolume());
        if (Mathf.Abs(playerStatus) != climbing && Mathf.Abs(playerStatus) != sliding)
        {
            this.animation.Play("idle");
            Vector3 angles = this.transform.eulerAngles;
            angles.y = 0;
            this.transform.eulerAngles = angles;
        }
        autoPilotActive = false;
        playerIsActive = false;
    }

    /// <summary>
    /// Volume follows the remaining time, clamped to 0 to 1, so it falls linearly over one second:
    /// about 0.5 halfway through. It starts near 1 whatever the previous volume was, and it is set
    /// to exactly 0 after the loop.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeVolume()
    {
        var fadeEnd = Time.time + 1;
        while (fadeEnd >= Time.time)
        {
            this.audio.volume = Mathf.Clamp(fadeEnd - Time.time, 0f, 1f);
            yield return null;
        }
        this.audio.volume = 0f;
    }

    public virtual System.Collections.IEnumerator DoFreeFall()
    {
        // The inFreeFall flag lets only the first call start a fall. The player drops 30 units per
        // second until y reaches -30. Paused frames skip movement but still yield, so the fall
        // resumes when play resumes.
        if (!inFreeFall)
        {
            inFreeFall = true;
            while (this.transform.position.y > -30)
            {
                if (!gc.gameplayPaused)
                {
                    Vector3 position = this.transform.position;
                    position.y = this.transform.position.y - 30 * Time.deltaTime;
                    this.transform.position = position;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Stores the exact target and turns on autopilot. Incrementing commandMove gives each started
    /// MovingPlayerTo coroutine a distinct number taken from the same counter.
    /// </summary>
    public virtual void MovePlayerTo(float x, float y)
    {
        exactX = x;
        exactY = y;
        autoPilotActive = true;
        commandMove++;
        autoPilotVertPrevious = 0;
        this.StartCoroutine(this.MovingPlayerTo(commandMove));
    }
}
