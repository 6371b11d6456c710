/*
 * Runs one player input step: while gameplay is paused it only pauses the player, and otherwise,
 * for an active player, it turns live keys, joystick flags or a replayed solution string into one
 * requested direction and acts on it. The direction step chooses between running, climbing
 * ladders, entering poles or tubes, and stepping sideways off them. It uses the grid cell from the
 * player's position and the tile layers in gc.tileData. A button step then either makes a crate
 * request (pick up, drop, swap) or triggers the tile's action: computers, hiding, transporter
 * selection and single-use tool tiles. Each step's combined input is appended to playbackRecording
 * in the same comma format the replay parser reads, so recording and replay share one bit layout.
 */
using UnityEngine;

public partial class playerController : MonoBehaviour
{
    /// <summary>
    /// Unity calls this at the fixed physics rate, so each call is one input step. Replay uses one
    /// comma field, or one repeat, per call, and one mask is recorded per call.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // i is declared here rather than in the loop because after the scan it holds the index of
        // the comma ending the current field, or the string length if there is none. The mask
        // decoding and the cursor advance below read it.
        int i = 0;
        // While gameplay is paused nothing else runs. playerPaused stops PausePlayer from being
        // called again on later paused steps, and the same flag triggers UnpausePlayer once on
        // resume.
        if (gc.gameplayPaused)
        {
            if (!playerPaused)
                PausePlayer();
        }
        else
        {
            GameObject smokeObject = null;
            // inputMask is rebuilt every step from this step's input and appended once near the
            // end; playbackMask holds only the decoded replay field.
            int inputMask = 0;
            int playbackMask = 0;
            if (playerPaused)
                UnpausePlayer();
            // Everything below runs only for an active player, so an inactive player records
            // nothing.
            if (playerIsActive)
            {
                // Grid cell from world position: columns are 4 units wide and rows 7 high, rounded
                // to the nearest. For example x = 10.3 gives 10.3 / 4 = 2.575, column 3, whose
                // center is at x = 12; y = 13.0 gives 13 / 7 ≈ 1.86, row 2, whose floor height is
                // 14. All tile lookups below index gc.tileData with these two values.
                playerX = (int)Mathf.Round(transform.position.x / 4f);
                playerY = (int)Mathf.Round(transform.position.y / 7f);
                // Compared without Mathf.Abs, unlike most status checks below, so only the exact
                // sliding value calls GoSliding here.
                if (playerStatus == sliding)
                    GoSliding();
                climbingPole = 0;
                // Refreshed on each active step before any input is read.
                iCadeBinding.updateState();
                // The requests are rebuilt from scratch each step, so a key released since the
                // last step leaves nothing behind.
                requestedDirection = 0;
                requestedHoriz = 0;
                requestedVert = 0;
                if (playingSolution)
                {
                    // The replay flags are cleared each step so they hold only what the current
                    // field or repeat sets.
                    upPB = false;
                    downPB = false;
                    leftPB = false;
                    rightPB = false;
                    buttonPB = false;
                    // Any live stick, D-pad or joystick button 0 input takes control back from the
                    // replay and hides the playback message; nothing here resumes the replay.
                    if (Input.GetAxis("Vertical") != 0.0 || Input.GetAxis("DPadUD") != 0.0)
                        playingSolution = false;
                    if (Input.GetAxis("Horizontal") != 0.0 || Input.GetAxis("DPadLR") != 0.0)
                        playingSolution = false;
                    if (Input.GetKeyDown(KeyCode.JoystickButton0))
                        playingSolution = false;
                    if (!playingSolution)
                        gc.playbackMessage.active = false;
                    if (playingSolution)
                    {
                        // A new field is read only when no repeat is running. Fields are
                        // comma-separated integers starting at gameplaySolutionCursor; a negative
                        // field -N is followed by a mask V and means apply V for N steps.
                        if (repeatPlayback == 0)
                        {
                            // Scans forward to the comma that ends the current field. If no comma
                            // is left, the loop ends with i equal to the string length,
                            // repeatPlayback stays 0, and the tail is decoded as an ordinary
                            // field.
                            for (i = gameplaySolutionCursor; i < gameplaySolution.Length; i++)
                                if (gameplaySolution.Substring(i, 1) == ",")
                                {
                                    // An empty field (i equal to the cursor) skips the repeat
                                    // check and gives no input for this step. A field that is not
                                    // an integer makes int.Parse throw.
                                    if (i > gameplaySolutionCursor && int.Parse(gameplaySolution.Substring(gameplaySolutionCursor, i - gameplaySolutionCursor)) < 0)
                                    {
                                        // Trace of "5,-3,8,0,": the first step reads 5 (up and
                                        // left) and moves the cursor to 2. The next step finds
                                        // "-3", so repeatPlayback = 3, then scans from index 5 to
                                        // the comma at 6 and reads repeatValue = 8 (right). The
                                        // cursor moves to 7, so the step after the three repeats
                                        // reads 0.
                                        repeatPlayback = -int.Parse(gameplaySolution.Substring(gameplaySolutionCursor, i - gameplaySolutionCursor));
                                        int valueEnd = i + 1;
                                        for (; valueEnd < gameplaySolution.Length; valueEnd++)
                                            if (gameplaySolution.Substring(valueEnd, 1) == ",")
                                            {
                                                break;
                                            }
                                        print("gameplayCursor:" + i + " replaycursor:" + valueEnd);
                                        // A missing value after the count (two commas in a row)
                                        // repeats mask 0, which is no input.
                                        repeatValue = valueEnd > i + 1 ? int.Parse(gameplaySolution.Substring(i + 1, valueEnd - i - 1)) : 0;
                                        print("repeatValue:" + repeatValue);
                                        // currentRepeat starts at zero and is incremented before
                                        // use, so this same step already applies the first repeat
                                        // through the else branch below.
                                        currentRepeat = 0;
                                        // i and the cursor jump past the value field, so the next
                                        // ordinary read starts after it.
                                        i = valueEnd;
                                        gameplaySolutionCursor = i + 1;
                                        break;
                                    }
                                    // A non-negative or empty field ends the scan with
                                    // repeatPlayback still 0.
                                    repeatPlayback = 0;
                                    break;
                                }
                        }
                        if (repeatPlayback == 0)
                        {
                            // When i is past the cursor the field has characters, and its number
                            // is decoded into the five replay flags.
                            if (i > gameplaySolutionCursor)
                            {
                                playbackMask = int.Parse(gameplaySolution.Substring(gameplaySolutionCursor, i - gameplaySolutionCursor));
                                // Mask bits are up=1, down=2, left=4, right=8, and button=16 or
                                // more. For example, 21 (16+4+1) means button, left and up
                                // together. These are the same values added to inputMask below, so a
                                // recording plays back as the same input.
                                if (playbackMask % 2 == 1)
                                    upPB = true;
                                if (playbackMask % 4 > 1)
                                    downPB = true;
                                if (playbackMask % 8 > 3)
                                    leftPB = true;
                                if (playbackMask % 16 > 7)
                                    rightPB = true;
                                if (playbackMask > 15)
                                    buttonPB = true;
                            }
                            // Past the end of the string the cursor keeps growing by one each step
                            // and no field is read, so the replay gives no input while
                            // playingSolution stays set.
                            gameplaySolutionCursor = i + 1;
                        }
                        else
                        {
                            // Repeat step: with repeatPlayback = 3 the steps count 1, 2 and 3.
                            // Each decodes repeatValue with the same bit tests as an ordinary
                            // field, and the third resets repeatPlayback to 0 so the following
                            // step reads the next field.
                            currentRepeat++;
                            if (currentRepeat <= repeatPlayback)
                            {
                                if (repeatValue % 2 == 1)
                                    upPB = true;
                                if (repeatValue % 4 > 1)
                                    downPB = true;
                                if (repeatValue % 8 > 3)
                                    leftPB = true;
                                if (repeatValue % 16 > 7)
                                    rightPB = true;
                                if (repeatValue > 15)
                                    buttonPB = true;
                                if (currentRepeat == repeatPlayback)
                                    repeatPlayback = 0;
                            }
                        }
                    }
                }
                // inputMask collects this step's input, which is appended to playbackRecording. The
                // bit values must stay in step with the decoder above.
                if (joystickUp || upPB || Input.GetKey("up"))
                {
                    // Up is checked first, so it assigns inputMask outright while the later keys
                    // add their bits.
                    inputMask = 1;
                    // Direction codes: a key newly pressed this step gives a negative code (up -1,
                    // down -2, left -3, right -4). A key held since the last step gives the
                    // positive code, but only when it was last step's direction. Fresh presses
                    // win: the held-key branches for down, left and right require
                    // requestedDirection > -1, and a fresh press always overwrites.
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
                    // requestedVert and requestedHoriz record the held axes whichever direction
                    // wins; the climbing rules and the sideways fallback read them.
                    requestedVert = 1;
                    // This method never clears lastUpDownPressed, so it keeps the last vertical
                    // key for the climbing fallback used when moving sideways.
                    lastUpDownPressed = 1;
                }
                else
                    previousUp = false;
                // Example: right held from earlier steps (previousDirection 4) and up newly
                // pressed. Up sets -1, the right branch sees -1 and keeps it, and after Mathf.Abs
                // the direction is 1, so the new key takes over. Between two fresh presses the
                // later check wins, in the order up, down, left, right.
                if (joystickDown || downPB || Input.GetKey("down"))
                {
                    inputMask += 2;
                    ProcessDown();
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
                    lastUpDownPressed = 2;
                }
                else
                    previousDown = false;
                if (joystickLeft || leftPB || Input.GetKey("left"))
                {
                    inputMask += 4;
                    if (upPressed || autoPilotVert == 1)
                        gc.controllerVisible = true;
                    else
                        gc.controllerVisible = false;
                    if (leftPressed || autoPilotHoriz == -1)
                        gc.controllerVisible = true;
                    else
                        gc.controllerVisible = false;
                    ProcessLeft();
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
                else
                    previousLeft = false;
                if (joystickRight || rightPB || Input.GetKey("right"))
                {
                    inputMask += 8;
                    if (upPressed || autoPilotVert == 1)
                        gc.controllerVisible = true;
                    else
                        gc.controllerVisible = false;
                    if (rightPressed || autoPilotHoriz == 1)
                        gc.controllerVisible = true;
                    else
                        gc.controllerVisible = false;
                    ProcessRight();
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
                else
                    previousRight = false;
                // Mathf.Abs folds fresh and held codes together, so -3 and 3 both mean left.
                // previousDirection stores this key-derived direction before the state rules below
                // can change it, and next step's held-key tests use it.
                requestedDirection = Mathf.Abs(requestedDirection);
                previousDirection = requestedDirection;
                // playerStatus is compared by absolute value here, so its sign does not change
                // which state branch runs.
                int state = Mathf.Abs(playerStatus);
                if (state == running)
                {
                    // While running, holding up on a ladder or pole cell within 0.4 of the column
                    // center turns the request into a climb. Example: column 3 is centered at 12,
                    // so x = 12.3 (off by 0.3) qualifies and x = 12.5 does not. Ladders need layer
                    // 2 not to be atTop; poles also need layer 3 to be goingUp.
                    if (upPressed && (gc.tileData[playerX, playerY, 0] == ladder || gc.tileData[playerX, playerY, 0] == pole) && !(Mathf.Abs(transform.position.x - playerX * 4) >= 0.4f))
                    {
                        if (gc.tileData[playerX, playerY, 0] == ladder && gc.tileData[playerX, playerY, 2] != atTop)
                            requestedDirection = 1;
                        if (gc.tileData[playerX, playerY, 0] == pole && gc.tileData[playerX, playerY, 2] != atTop &&
                            gc.tileData[playerX, playerY, 3] == goingUp)
                            requestedDirection = 1;
                    }

                    // The same rule applies downward: layer 2 must not be atBottom, and poles need
                    // layer 3 to be goingDown.
                    if (downPressed && (gc.tileData[playerX, playerY, 0] == ladder || gc.tileData[playerX, playerY, 0] == pole) && !(Mathf.Abs(transform.position.x - playerX * 4) >= 0.4f))
                    {
                        if (gc.tileData[playerX, playerY, 0] == ladder && gc.tileData[playerX, playerY, 2] != atBottom)
                            requestedDirection = 2;
                        if (gc.tileData[playerX, playerY, 0] == pole && gc.tileData[playerX, playerY, 2] != atBottom &&
                            gc.tileData[playerX, playerY, 3] == goingDown)
                            requestedDirection = 2;
                    }
                }
                else if (state == climbing)
                {
                    if (leftPressed || rightPressed)
                    {
                        // A climber can step off sideways only near the row's floor height playerY
                        // * 7. The test is one-sided: going up, it passes while y is less than 0.2
                        // above that height (being below it also passes); going down, it passes
                        // while y is less than 0.2 below it.
                        if (requestedVert == 1 && !(transform.position.y - playerY * 7 >= 0.2f))
                        {
                            if (leftPressed)
                                requestedDirection = 3;
                            if (rightPressed)
                                requestedDirection = 4;
                        }
                        else if (requestedVert == 2 && !(playerY * 7 - transform.position.y >= 0.2f))
                        {
                            if (leftPressed)
                                requestedDirection = 3;
                            if (rightPressed)
                                requestedDirection = 4;
                        }
                    }
                }
                else if (state == sliding && (leftPressed || rightPressed) && !(Mathf.Abs(transform.position.y - playerY * 7) >= 0.2f))
                {
                    // A sliding player may step sideways only within 0.2 of the row height, on
                    // either side.
                    if (leftPressed)
                        requestedDirection = 3;
                    if (rightPressed)
                        requestedDirection = 4;
                }
                // Direction values from here on: 0 none, 1 up, 2 down, 3 left, 4 right.
                int direction = requestedDirection;
                bool upHandled;
                bool downHandled;
                if (direction == 0)
                {
                    // With no direction, all previous-key flags clear, so the next press counts as
                    // fresh. The transporter flags clear too, so each Check...ForTransporter call
                    // can run again.
                    previousUp = false;
                    previousDown = false;
                    previousLeft = false;
                    previousRight = false;
                    transporterUp = false;
                    transporterDown = false;
                    transporterLeft = false;
                    transporterRight = false;
                    GoIdle();
                }
                else if (direction == 1)
                {
                    // upHandled records whether up started, or walked toward, a climb or a slide;
                    // if it did not, the sideways fallback below runs.
                    upHandled = false;
                    if (Mathf.Abs(playerStatus) == climbing)
                    {
                        // At a ladder top the climber goes idle only when no sideways key is held;
                        // otherwise this step leaves the state unchanged.
                        if (touchingLadderTop != 0)
                        {
                            if (!leftPressed && !rightPressed)
                                GoIdle();
                        }
                        else
                        {
                            upHandled = true;
                            ClimbUp();
                        }
                    }
                    else if (gc.tileData[playerX, playerY, 2] != atTop)
                    {
                        // climbingLocationX is the column center used for alignment; the player
                        // walks toward it until within 0.4, and then the climb starts.
                        climbingLocationX = playerX * 4;
                        int tile = gc.tileData[playerX, playerY, 0];
                        if (tile == ladder)
                        {
                            upHandled = true;
                            // An x greater than the center means the player is to its right, so
                            // the player runs left toward it; otherwise the player runs right.
                            if (!(Mathf.Abs(transform.position.x - climbingLocationX) >= 0.4f))
                            {
                                UpdateDirectionFound(2);
                                ClimbUp();
                            }
                            else if (!(transform.position.x <= climbingLocationX))
                                RunLeft();
                            else
                                RunRight();
                        }
                        else if ((tile == pole || tile == tube) && gc.tileData[playerX, playerY, 3] == goingUp && Mathf.Abs(playerStatus) != sliding)
                        {
                            if (!(Mathf.Abs(transform.position.x - climbingLocationX) >=
                                  0.4f))
                            {
                                upHandled = true;
                                // Entering a pole or tube sets the status to sliding and snaps x
                                // exactly to the column center. It then freezes the rigidbody in
                                // X, Z and rotation, leaving only vertical movement, before
                                // GoIntoTube.
                                playerStatus = sliding;
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                UpdateDirectionFound(2);
                                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                                GoIntoTube();
                            }
                            else
                            {
                                upHandled = true;
                                if (!(transform.position.x <= climbingLocationX))
                                    RunLeft();
                                else
                                    RunRight();
                            }
                        }
                    }

                    // When up could not start a climb, up together with a sideways key still moves
                    // the player sideways, stopping at edges; a hidden player stays hidden.
                    if (!upHandled && Mathf.Abs(playerStatus) != climbing &&
                        Mathf.Abs(playerStatus) != sliding && Mathf.Abs(playerStatus) != hiding)
                    {
                        if (requestedHoriz == 3)
                        {
                            if (touchingLeftEdge)
                                GoIdle();
                            else
                                RunLeft();
                        }
                        else if (requestedHoriz == 4)
                        {
                            if (touchingRightEdge)
                                GoIdle();
                            else
                                RunRight();
                        }
                        else
                        {
                            GoIdle();
                        }
                    }

                    // Transporter checks run only while a destination is being chosen.
                    // transporterUp is cleared only on steps with no direction.
                    if (selectingTransporter && !transporterUp)
                        CheckUpForTransporter();
                }
                else if (direction == 2)
                {
                    // Mirrors the up branch. While climbing away from the bottom, ClimbDown runs
                    // only when crateLocationY is not -1, but downHandled is set either way.
                    downHandled = false;
                    if (Mathf.Abs(playerStatus) == climbing)
                    {
                        if (touchingLadderBottom != 0)
                        {
                            if (!leftPressed && !rightPressed)
                                GoIdle();
                        }
                        else
                        {
                            downHandled = true;
                            if (crateLocationY != -1)
                                ClimbDown();
                        }
                    }
                    else if (gc.tileData[playerX, playerY, 2] != atBottom)
                    {
                        climbingLocationX = playerX * 4;
                        int tile = gc.tileData[playerX, playerY, 0];
                        if (tile == ladder)
                        {
                            downHandled = true;
                            if (!(Mathf.Abs(transform.position.x - climbingLocationX) >= 0.4f))
                            {
                                UpdateDirectionFound(2);
                                ClimbDown();
                            }
                            else if (!(transform.position.x <= climbingLocationX))
                                RunLeft();
                            else
                                RunRight();
                        }
                        else if ((tile == pole || tile == tube) && gc.tileData[playerX, playerY, 3] == goingDown &&
                                 Mathf.Abs(playerStatus) != sliding)
                        {
                            downHandled = true;
                            if (!(Mathf.Abs(transform.position.x - climbingLocationX) >=
                                  0.4f))
                            {
                                playerStatus = sliding;
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                                UpdateDirectionFound(2);
                                GoIntoTube();
                            }
                            else if (!(transform.position.x <= climbingLocationX))
                                RunLeft();
                            else
                                RunRight();
                        }
                    }

                    // The same sideways fallback as after the up branch.
                    if (!downHandled && Mathf.Abs(playerStatus) != climbing &&
                        Mathf.Abs(playerStatus) != sliding && Mathf.Abs(playerStatus) != hiding)
                    {
                        if (requestedHoriz == 3)
                        {
                            if (touchingLeftEdge)
                                GoIdle();
                            else
                                RunLeft();
                        }
                        else if (requestedHoriz == 4)
                        {
                            if (touchingRightEdge)
                                GoIdle();
                            else
                                RunRight();
                        }
                        else
                        {
                            GoIdle();
                        }
                    }

                    if (selectingTransporter && !transporterDown)
                        CheckDownForTransporter();
                }
                else if (direction == 3)
                {
                    if (playerStatus == idle || Mathf.Abs(playerStatus) == running)
                    {
                        if (touchingLeftEdge)
                            GoIdle();
                        else
                            RunLeft();
                    }
                    else if (Mathf.Abs(playerStatus) != hiding)
                    {
                        // From a slide, stepping left is allowed only within 0.2 of the row
                        // height. The player then snaps to the exact tile center (x = playerX * 4,
                        // y = playerY * 7) and runs; otherwise nothing happens in this branch this
                        // step.
                        if (Mathf.Abs(playerStatus) == sliding)
                        {
                            climbingLocationX = playerX * 4;
                            climbingLocationY = playerY * 7;
                            if (!(Mathf.Abs(climbingLocationY - transform.position.y) >=
                                  0.2f))
                            {
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                // The second assignment reads the x already snapped by the first,
                                // so together they place the player at the tile center.
                                rigidbody.transform.position = new Vector3(
                                    rigidbody.transform.position.x,
                                    climbingLocationY,
                                    rigidbody.transform.position.z);
                                UpdateDirectionFound(1);
                                RunLeft();
                            }
                        }
                        else if (Mathf.Abs(playerStatus) == climbing)
                        {
                            // From a climb the same snap applies near the row height. Farther from
                            // it the climber keeps moving vertically: with the vertical key held
                            // now, else the last vertical key pressed, else ChooseUpDown.
                            climbingLocationX = playerX * 4;
                            climbingLocationY = playerY * 7;
                            if (!(Mathf.Abs(climbingLocationY - transform.position.y) >=
                                  0.2f))
                            {
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                rigidbody.transform.position = new Vector3(
                                    rigidbody.transform.position.x,
                                    climbingLocationY,
                                    rigidbody.transform.position.z);
                                UpdateDirectionFound(1);
                                RunLeft();
                            }
                            else if (requestedVert != 0)
                            {
                                // A held vertical key climbs only when the climber is not already
                                // at that end of the ladder.
                                if (requestedVert == 1)
                                {
                                    if (touchingLadderTop == 0)
                                        ClimbUp();
                                }
                                else if (touchingLadderBottom == 0)
                                    ClimbDown();
                            }
                            else if (lastUpDownPressed == 1)
                                ClimbUp();
                            else if (lastUpDownPressed == 2)
                                ClimbDown();
                            else
                                ChooseUpDown();
                        }
                    }

                    if (selectingTransporter && !transporterLeft)
                        CheckLeftForTransporter();
                }
                else if (direction == 4)
                {
                    // Mirrors the left branch for the right direction.
                    if (playerStatus == idle || Mathf.Abs(playerStatus) == running)
                    {
                        if (touchingRightEdge)
                            GoIdle();
                        else
                            RunRight();
                    }
                    else if (Mathf.Abs(playerStatus) != hiding)
                    {
                        if (Mathf.Abs(playerStatus) == sliding)
                        {
                            climbingLocationX = playerX * 4;
                            climbingLocationY = playerY * 7;
                            if (!(Mathf.Abs(climbingLocationY - transform.position.y) >=
                                  0.2f))
                            {
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                rigidbody.transform.position = new Vector3(
                                    rigidbody.transform.position.x,
                                    climbingLocationY,
                                    rigidbody.transform.position.z);
                                UpdateDirectionFound(1);
                                RunRight();
                            }
                        }
                        else if (Mathf.Abs(playerStatus) == climbing)
                        {
                            climbingLocationX = playerX * 4;
                            climbingLocationY = playerY * 7;
                            if (!(Mathf.Abs(climbingLocationY - transform.position.y) >=
                                  0.2f))
                            {
                                rigidbody.transform.position = new Vector3(
                                    climbingLocationX,
                                    rigidbody.transform.position.y,
                                    rigidbody.transform.position.z);
                                rigidbody.transform.position = new Vector3(
                                    rigidbody.transform.position.x,
                                    climbingLocationY,
                                    rigidbody.transform.position.z);
                                UpdateDirectionFound(1);
                                RunRight();
                            }
                            else if (requestedVert != 0)
                            {
                                if (requestedVert == 1)
                                    ClimbUp();
                                else
                                    ClimbDown();
                            }
                            else if (lastUpDownPressed == 1)
                                ClimbUp();
                            else if (lastUpDownPressed == 2)
                                ClimbDown();
                            else
                                ChooseUpDown();
                        }
                    }

                    if (selectingTransporter && !transporterRight)
                        CheckRightForTransporter();
                }

                // Left Alt is the keyboard button. Bit 16 is added whether or not anything acts on
                // the press.
                if (joystickButton || buttonPB || Input.GetKey(KeyCode.LeftAlt))
                {
                    inputMask += 16;
                    buttonPressed = false;
                    // buttonDown makes the press edge-triggered: only the first step of a hold
                    // chooses an action, and release clears it.
                    if (!buttonDown)
                    {
                        buttonDown = true;
                        // A crate request comes first when a crate is available and none is
                        // carried, except on tile 20, which is left for transporter selection.
                        // Next come the action tiles: computer, 12, 20, 21 with a carried crate,
                        // and 22 to 27. Otherwise a carried crate gets a crate request, except on
                        // tile 10 or on a tile 15 whose layer 3 is 1.
                        if (crateAvailable && crateOwned == null &&
                            gc.tileData[playerX, playerY, 0] != 20)
                            crateButtonPressed = true;
                        else if (gc.tileData[playerX, playerY, 0] == computer)
                            actionButtonPressed = true;
                        else if (gc.tileData[playerX, playerY, 0] == 12)
                            actionButtonPressed = true;
                        else if (gc.tileData[playerX, playerY, 0] == 20)
                            actionButtonPressed = true;
                        else if (gc.tileData[playerX, playerY, 0] == 21 && crateOwned)
                            actionButtonPressed = true;
                        else if (gc.tileData[playerX, playerY, 0] > 21 &&
                                 gc.tileData[playerX, playerY, 0] < 28)
                            actionButtonPressed = true;
                        else if (crateOwned != null && gc.tileData[playerX, playerY, 0] != 10 &&
                                 (gc.tileData[playerX, playerY, 0] != 15 ||
                                  gc.tileData[playerX, playerY, 3] != 1))
                            crateButtonPressed = true;
                    }
                }
                else
                {
                    // Releasing the button ends transporter selection. With exactly two
                    // transporters, the destination is the one whose position differs from the
                    // player's tile object.
                    if (selectingTransporter)
                    {
                        selectingTransporter = false;
                        if (gc.totalTransporters == 2)
                        {
                            if (gc.transporterList[0].transform.position !=
                                gc.tileObject[playerX, playerY].transform.position)
                                gc.destinationTransporter = gc.transporterList[0];
                            else
                                gc.destinationTransporter = gc.transporterList[1];
                        }

                        // Travel happens only if the chosen destination is not the transporter the
                        // player stands on. If it is, the release hides the cursor and becomes a
                        // crate request when a crate is carried or available.
                        if (gc.destinationTransporter.transform.position !=
                            gc.tileObject[playerX, playerY].transform.position)
                        {
                            StartCoroutine(EnterTransporter());
                        }
                        else
                        {
                            cursor.SetActiveRecursively(false);
                            if (crateOwned)
                                crateButtonPressed = true;
                            else if (crateAvailable)
                                crateButtonPressed = true;
                        }
                    }

                    // All three hold flags clear on release, so the next press starts fresh.
                    buttonDown = false;
                    crateButtonDown = false;
                    actionButtonDown = false;
                }

                // The mask is recorded after all input checks, so the recording also includes the
                // button bit. Each step appends "inputMask," which is the same format the playback
                // parser reads.
                playbackRecording = playbackRecording + inputMask + ",";
                // A crate request is honored only while running or within 0.2 of the row height.
                // Example: row 2 is at y = 14, so y = 14.15 allows it and y = 14.3 allows it only
                // if the player is running.
                if (crateButtonPressed)
                {
                    crateButtonPressed = false;
                    if (Mathf.Abs(playerStatus) == running || !(Mathf.Abs(transform.position.y - playerY * 7) > 0.2f))
                    {
                        if (!crateButtonDown)
                        {
                            // A player who is not running is switched to running: Y is frozen
                            // instead of X, the shadow is shown, and y snaps to the row height.
                            if (Mathf.Abs(playerStatus) != running)
                            {
                                rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                                shadow.active = true;
                                playerStatus = running;
                                rigidbody.transform.position = new Vector3(
                                    rigidbody.transform.position.x,
                                    playerY * 7,
                                    rigidbody.transform.position.z);
                            }

                            // crateButtonDown is cleared on any step without a crate request and
                            // on button release.
                            crateButtonDown = true;
                            // Three cases. With no crate carried and one available,
                            // PlayerWantsToOwn asks to own it. A crate carried with none available
                            // is dropped. A crate carried while another is available is released
                            // with CrateFalling, and the available one gets TurnFlareOn.
                            if (crateAvailable && crateOwned == null)
                                crateAvailable.BroadcastMessage("PlayerWantsToOwn");
                            else if (crateOwned != null)
                            {
                                if (!crateAvailable)
                                {
                                    // If a pickup tween is still running, it is stopped and the
                                    // crate snaps to the player before the drop.
                                    if (pickingUpCrate)
                                    {
                                        iTween.Stop(crateOwned);
                                        crateOwned.transform.position = transform.position;
                                        crateOwned.BroadcastMessage("DisableShadowNow");
                                    }

                                    animation.Play("droppingCrate");
                                    // The dropped crate becomes the available one, and its grid
                                    // cell is recomputed with the same 4 by 7 rounding as the
                                    // player's.
                                    crateAvailable = crateOwned;
                                    crateX = (int) Mathf.Round(crateAvailable.transform.position.x / 4f);
                                    crateY = (int) Mathf.Round(crateAvailable.transform.position.y / 7f);
                                    // Unparenting and a zero rotation detach the crate from the
                                    // player before PlayerDroppedCrate is sent with the player
                                    // object.
                                    crateAvailable.transform.parent = null;
                                    crateAvailable.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                                    crateAvailable.BroadcastMessage("PlayerDroppedCrate", gameObject);
                                    crateOwned = null;
                                }
                                else
                                {
                                    animation.Play("idle");
                                    crateOwned.transform.parent = null;
                                    crateOwned.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                                    crateOwned.BroadcastMessage("CrateFalling");
                                    crateOwned = null;
                                    crateAvailable.SendMessage("TurnFlareOn");
                                }
                            }
                        }
                    }
                }
                else
                {
                    crateButtonDown = false;
                }

                if (actionButtonPressed)
                {
                    actionButtonPressed = false;
                    if (!actionButtonDown)
                    {
                        int tile = gc.tileData[playerX, playerY, 0];
                        if (tile == computer)
                        {
                            float offsetX = 0f;
                            bool inReach = false;
                            // offsetX is the non-negative distance from the column center, and the
                            // computer is in reach when it is under 2 units. Example: center 12
                            // and x = 13.5 give 1.5, which is in reach.
                            if (!(playerX * 4 >= transform.position.x))
                                offsetX = transform.position.x - playerX * 4;
                            else
                                offsetX = playerX * 4 - transform.position.x;
                            if (!(Mathf.Abs(offsetX) >= 2f))
                                inReach = true;
                            if (inReach)
                            {
                                // A positive layer 2 value starts a timer, passing that value, on
                                // the computer contact that stands on this cell. Otherwise the
                                // press goes to gc.ProcessComputerPress with the layer 1 value.
                                if (gc.tileData[playerX, playerY, 2] > 0)
                                {
                                    bool timerStarted = false;
                                    // Contacts are matched by rounding their position onto the
                                    // same grid as the player. contact2 is tried only if contact1
                                    // did not start a timer.
                                    if (computerContact1 != null && Mathf.Round(computerContact1.transform.position.x / 4f) == playerX &&
                                        Mathf.Round(computerContact1.transform.position.y / 7f) == playerY)
                                    {
                                        timerStarted = true;
                                        computerContact1.BroadcastMessage("StartTimer", gc.tileData[playerX, playerY, 2]);
                                    }

                                    if (computerContact2 != null && !timerStarted && Mathf.Round(computerContact2.transform.position.x / 4f) == playerX &&
                                        Mathf.Round(computerContact2.transform.position.y / 7f) == playerY)
                                        computerContact2.BroadcastMessage("StartTimer", gc.tileData[playerX, playerY, 2]);
                                }
                                else
                                {
                                    gc.ProcessComputerPress(gc.tileData[playerX, playerY, 1]);
                                }

                                // The tile is read again after the calls above. Only if it is
                                // still a computer does the press mark the button held, spawn
                                // smoke and play the animations.
                                if (gc.tileData[playerX, playerY, 0] == computer)
                                {
                                    // actionButtonDown is set only when the press acted, and it
                                    // blocks another action until release.
                                    actionButtonDown = true;
                                    if (gc.tileData[playerX, playerY, 3] != 1)
                                    {
                                        // Unless layer 3 is 1, smoke spawns at the column center,
                                        // 2.2 units above the row height.
                                        smokeObject = CFX_SpawnSystem.GetNextObject(keyboardSmoke, true);
                                        smokeObject.transform.position = new Vector3(playerX * 4, playerY * 7 + 2.2f, 1f);
                                    }

                                    // With no direction, the idle press animation is rewound and
                                    // played, and the idle or idle-with-crate loop is queued after
                                    // it; a carried crate also gets PlayerButtonPressAnim. While
                                    // moving, a press animation plays only if the running
                                    // animation is on.
                                    if (requestedDirection == 0)
                                    {
                                        if (crateOwned != null)
                                        {
                                            animation.Rewind("idleButtonPressWithCrate");
                                            animation.Play("idleButtonPressWithCrate");
                                            // currentAnim is set to idleButtonPress in both cases,
                                            // with or without a crate.
                                            currentAnim = "idleButtonPress";
                                            animation.PlayQueued("idleWithCrate", QueueMode.CompleteOthers);
                                            crateOwned.BroadcastMessage("PlayerButtonPressAnim");
                                        }
                                        else
                                        {
                                            animation.Rewind("idleButtonPress");
                                            animation.Play("idleButtonPress");
                                            currentAnim = "idleButtonPress";
                                            animation.PlayQueued("idle", QueueMode.CompleteOthers);
                                        }
                                    }
                                    else if (animation.IsPlaying("running"))
                                    {
                                        animation.Rewind("runningButtonPress");
                                        animation.Play("runningButtonPress");
                                    }

                                    if (computerContact1 != null)
                                        computerContact1.BroadcastMessage("PlayHitAnimation");
                                }
                            }
                        }
                        else if (tile == 12)
                        {
                            // Tile 12 toggles hiding: EnterHiding gets the column, and ExitHiding
                            // runs when the player is already hiding. Both run as coroutines, so
                            // the change carries over later frames.
                            if (playerStatus != hiding)
                                StartCoroutine(EnterHiding(playerX));
                            else
                                StartCoroutine(ExitHiding());
                        }
                        else if (tile == 20)
                        {
                            // The destination is chosen with the directions while the button is
                            // held, starting from this transporter; the release goes.
                            selectingTransporter = true;
                            // Selection starts at this transporter's tile object; releasing with
                            // no other choice made gives no travel.
                            gc.destinationTransporter = gc.tileObject[playerX, playerY];
                        }
                        else
                        {
                            switch (tile)
                            {
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 25:
                                case 26:
                                case 27:
                                {
                                    // Tile 21 is usable only with a carried crate and sends
                                    // ArmCrate to it; tiles 22 to 27 are always usable.
                                    bool toolUsable = false;
                                    if (gc.tileData[playerX, playerY, 0] == 21)
                                    {
                                        if (crateOwned)
                                            toolUsable = true;
                                        crateOwned.SendMessage("ArmCrate");
                                    }
                                    else
                                    {
                                        toolUsable = true;
                                    }

                                    if (toolUsable)
                                    {
                                        int toolTile = gc.tileData[playerX, playerY, 0];
                                        // Tiles 22, 25 and 26 also tell the tile object to show
                                        // its item; the decoy receives the player's x.
                                        if (toolTile == 22)
                                            gc.tileObject[playerX, playerY].BroadcastMessage("ShowHammer");
                                        else if (toolTile == 25)
                                            gc.tileObject[playerX, playerY].BroadcastMessage("ShowMagnet");
                                        else if (toolTile == 26)
                                            gc.tileObject[playerX, playerY].BroadcastMessage("ShowDecoy", transform.position.x);
                                        actionButtonDown = true;
                                        smokeObject = CFX_SpawnSystem.GetNextObject(keyboardSmoke, true);
                                        smokeObject.transform.position = new Vector3(playerX * 4, playerY * 7 + 2.2f, 1f);
                                        if (requestedDirection == 0)
                                        {
                                            if (crateOwned != null)
                                            {
                                                animation.Rewind("idleButtonPressWithCrate");
                                                animation.Play("idleButtonPressWithCrate");
                                                currentAnim = "idleButtonPress";
                                                animation.PlayQueued("idleWithCrate", QueueMode.CompleteOthers);
                                                crateOwned.BroadcastMessage("PlayerButtonPressAnim");
                                            }
                                            else
                                            {
                                                animation.Rewind("idleButtonPress");
                                                animation.Play("idleButtonPress");
                                                currentAnim = "idleButtonPress";
                                                animation.PlayQueued("idle", QueueMode.CompleteOthers);
                                            }
                                        }
                                        else if (animation.IsPlaying("running"))
                                        {
                                            animation.Rewind("runningButtonPress");
                                            animation.Play("runningButtonPress");
                                        }

                                        // After its animation the tile is overwritten with floor,
                                        // so each tool tile works once: a later press on that cell
                                        // no longer matches an action tile.
                                        gc.tileObject[playerX, playerY].SendMessage("PlayAnim");
                                        gc.tileData[playerX, playerY, 0] = floor;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
