/*
 * Runs one level of a grid puzzle. Awake sizes the static tile arrays. Start has levelManager
 * build the level and then polls for the player, after which other objects report events here by
 * message. tileData holds a type code in layer 0 of each cell, a group number in layer 1 and a
 * switch state in layer 3, and a computer press flips that state for a whole group. Static fields
 * share this state with other scripts and keep only one scare, sleep or decoy location active.
 * Winning updates stars and unlocks in PlayerPrefs, and PlayNewLevel picks the next level, parses
 * its tile string and loads a scene.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Runtime.CompilerServices;

[System.Serializable]
public class gc : MonoBehaviour
{
    public gc() : base()
    {
        // Tile type codes stored in layer 0 of tileData. Zero means an empty cell, since the
        // meteor branch below clears a tile by writing unused (0).
        this.floor = 1;
        this.ladder = 2;
        this.pole = 3;
        this.tube = 4;
        this.player = 5;
        this.robot = 6;
        this.computer = 7;
        this.crate = 8;
        this.crateCage = 9;
        this.wall = 10;
        this.coin = 11;
        this.hiding = 12;
        this.trigger = 13;
        this.zapper = 14;
        this.door = 15;
        this.crusher = 16;
        this.meteor = 17;
        this.treadmill = 18;
        this.cradle = 19;
        this.transporter = 20;
    }
    /// <summary>
    /// Grid size in cells. Awake sizes tileData and tileObject from these, while PlayNewLevel
    /// parses with maxX and maxY, which hold the same values.
    /// </summary>
    public static int totalX = 23;
    public static int totalY = 9;
    /// <summary>
    /// Indexed [x, y, layer] with five layers per cell. ProcessComputerPress reads layer 1 as the
    /// group number and negates layer 3 as the switch state.
    /// </summary>
    public static int[,,] tileData;
    public static GameObject[,] tileObject;
    public static int[] groupTotal;
    /// <summary>
    /// Sized for 9 groups of 500 objects, matching the 9 entries of groupTotal.
    /// </summary>
    public static GameObject[,] groupObjects;
    private int unused;
    private int floor;
    private int ladder;
    private int pole;
    private int tube;
    private int player;
    private int robot;
    private int computer;
    private int crate;
    private int crateCage;
    private int wall;
    private int coin;
    private int hiding;
    private int trigger;
    private int zapper;
    private int door;
    private int crusher;
    private int meteor;
    private int treadmill;
    private int cradle;
    private int transporter;
    public static bool controllerVisible = true;
    public static GameObject robotsScared;
    public static GameObject robotsSleeping;
    public static GameObject destinationTransporter;
    public static GameObject[] transporterList;
    public static int[,] transporterArrowCache;
    public static int totalTransporters;
    public static int maxX = 23;
    public static int maxY = 9;
    public static int coins;
    public static int coinsCollected;
    /// <summary>
    /// Time.time at level start, in whole seconds. UnpauseGameplay moves it forward by the length
    /// of each pause.
    /// </summary>
    public static int levelTime;
    public static int levelTimePause;
    public GameObject loadingText;
    public SpriteText loadingPercentText;
    public GameObject touchInput;
    public static bool gameplayPaused;
    public static GameObject playerObject;
    public GameObject robotGroup;
    public static int totalRobots;
    public static GameObject hudCamera;
    public int playerID;
    public virtual void Awake()
    {
        // Static fields keep their values when a new scene loads, so every per-level value is
        // reset here.
        gc.levelTime = (int)Time.time;
        gc.gameConnected = true;
        this.gameStatus = 0;
        gc.gameplayPaused = false;
        // The arrays are new each time, so every cell starts at 0, the empty code.
        gc.tileData = new int[gc.totalX, gc.totalY, 5];
        gc.tileObject = new GameObject[gc.totalX, gc.totalY];
        gc.groupTotal = new int[9];
        gc.groupObjects = new GameObject[9, 500];
        gc.transporterList = new GameObject[9];
        gc.transporterArrowCache = new int[9, 9];
        gc.totalTransporters = 0;
        gc.joystickActive = false;
        gc.kamcordOkay = false;
        gc.canAdvance = false;
        gc.inputActive = false;
    }
    public virtual void Start()
    {
        int tutorialLevel = 0;
        this.uploadButton.SetActiveRecursively(false);
        gc.hudCamera = GameObject.Find("HUD_camera");
        // tutorialLevel is a local that nothing changes, so it is always 0 here and the level is
        // always built by levelManager. The hand-placed tutorial layout in the else branch is
        // never reached.
        if (tutorialLevel == 0)
        {
            // levelData and levelManager are found by object name, so the scene must contain
            // objects with exactly those names carrying those components.
            GameObject levelDataObject = GameObject.Find("levelData");
            this.levelDataScript = ((levelData)levelDataObject.GetComponent("levelData"));
            GameObject levelManagerObject = GameObject.Find("levelManager");
            this.levelManagerScript = ((levelManager)levelManagerObject.GetComponent("levelManager"));
            // BuildLevel runs as a coroutine owned by levelManager, so it may still be placing
            // tiles after Start returns. FindPlayer below therefore polls instead of looking up
            // the player once.
            this.levelManagerScript.StartCoroutine(this.levelManagerScript.BuildLevel());
            this.levelManagerScript.ActivatePlayer();
        }
        else
        {
            GameObject tubeChild = null;
            tubeBeam tubeBeamController = null;
            poleController poleControllerScript = null;
            gc.tileData[0, 2, 0] = this.ladder;
            gc.tileData[0, 2, 1] = 0;
            gc.tileData[0, 2, 2] = 1;
            gc.tileData[0, 1, 3] = 0;
            gc.tileData[0, 1, 0] = this.ladder;
            gc.tileData[0, 1, 2] = -1;
            gc.tileData[2, 1, 0] = this.computer;
            gc.tileData[2, 1, 1] = 1;
            gc.tileData[4, 1, 0] = this.tube;
            gc.tileData[4, 1, 1] = 1;
            gc.tileData[4, 1, 2] = 1;
            gc.tileData[4, 1, 3] = -1;
            int tubeType = gc.tileData[4, 1, 1];
            gc.tileData[4, 0, 0] = this.tube;
            gc.tileData[4, 0, 1] = 1;
            gc.tileData[4, 0, 2] = -1;
            gc.tileData[4, 0, 3] = -1;
            gc.tileData[2, 3, 0] = this.ladder;
            gc.tileData[2, 3, 1] = 0;
            gc.tileData[2, 3, 2] = 1;
            gc.tileData[2, 3, 3] = 0;
            gc.tileData[2, 2, 0] = this.ladder;
            gc.tileData[2, 2, 1] = 0;
            gc.tileData[2, 2, 2] = -1;
            gc.tileData[2, 1, 3] = 0;
            gc.tileData[5, 3, 0] = this.pole;
            gc.tileData[5, 3, 1] = 0;
            gc.tileData[5, 3, 2] = 1;
            gc.tileData[5, 3, 3] = 1;
            gc.tileData[5, 2, 0] = this.pole;
            gc.tileData[5, 2, 1] = 0;
            gc.tileData[5, 2, 2] = 0;
            gc.tileData[5, 2, 3] = 1;
            gc.tileData[5, 1, 0] = this.pole;
            gc.tileData[5, 1, 1] = 0;
            gc.tileData[5, 1, 2] = -1;
            gc.tileData[5, 1, 3] = 1;
            gc.tileData[6, 2, 0] = this.ladder;
            gc.tileData[6, 2, 2] = 1;
            gc.tileData[6, 1, 0] = this.ladder;
            gc.tileData[6, 1, 2] = 0;
            gc.tileData[6, 0, 0] = this.ladder;
            gc.tileData[6, 0, 2] = -1;
            gc.tileData[8, 1, 0] = this.ladder;
            gc.tileData[8, 1, 2] = 1;
            gc.tileData[8, 0, 0] = this.ladder;
            gc.tileData[8, 0, 2] = -1;
            gc.tileData[9, 1, 0] = this.ladder;
            gc.tileData[9, 1, 2] = 1;
            gc.tileData[9, 0, 0] = this.ladder;
            gc.tileData[9, 0, 2] = -1;
        }
        this.StartCoroutine(this.FindPlayer());
        // The first story level teaches the controls; elsewhere the tutorial panel is not shown.
        if (PlayerPrefs.GetString("currentLevel") == "b01l01" && PlayerPrefs.GetString("editorInUse", "false") == "false")
        {
            this.inGameTutorialMenu.SendMessage("SetLevel", 1);
        }
        else
        {
            this.inGameTutorialMenu.SetActiveRecursively(false);
        }
        AudioListener.volume = 0.5f;
        // Both counters start at 0 each level. PlayerFailed reads failOnLadder to choose its
        // delay.
        this.failOnLadder = 0;
        this.robotOnLadder = 0;
        // No scare, sleep or decoy location is active at the start of a level.
        gc.robotsScared = null;
        gc.robotsSleeping = null;
        gc.decoyActive = null;
        gc.decoyX = 0;
        gc.decoyY = 0;
        // Twelve timer rows of two floats and twelve icon slots. UpdateTimerSlots relies on the
        // slot array having 12 entries, as it clears index 11.
        gc.timers = new float[12, 2];
        gc.timerSlots = new GameObject[12];
        for (int n = 0; n <= 10; n++)
        {
            gc.timerSlots[n] = null;
        }
    }
    public virtual void Update()
    {
    }
    /// <summary>
    /// Polls once per frame until an object named player exists, because building the level may
    /// take several frames. CheckForCollision and LockCrate use playerObject afterward.
    /// </summary>
    public virtual System.Collections.IEnumerator FindPlayer()
    {
        while (gc.playerObject == null)
        {
            gc.playerObject = GameObject.Find("player");
            yield return null;
        }
    }
    /// <summary>
    /// Switches every tile whose layer 1 equals localGroup, except the computers and triggers
    /// themselves. It negates the tile's layer 3 state and then tells the tile's object what to do.
    /// A state of 1 becomes -1 and back, while 0 stays 0. For example, a door at -1 becomes 1 and
    /// gets CloseDoor, and the next press makes it -1 and sends OpenDoor. Each matching cell needs
    /// an object in tileObject, since SendMessage is called on it directly.
    /// </summary>
    public virtual void ProcessComputerPress(int localGroup)
    {
        for (int x = 0; x < gc.totalX; x++)
        {
            for (int y = 0; y < gc.totalY; y++)
            {
                if (gc.tileData[x, y, 1] == localGroup && gc.tileData[x, y, 0] != this.computer && gc.tileData[x, y, 0] != this.trigger)
                {
                    gc.tileData[x, y, 3] = gc.tileData[x, y, 3] * -1;
                    int tileType = gc.tileData[x, y, 0];
                    if (tileType == this.zapper)
                    {
                        if (gc.tileData[x, y, 3] == 1)
                        {
                            gc.tileObject[x, y].SendMessage("TurnOn");
                        }
                        else
                        {
                            gc.tileObject[x, y].SendMessage("TurnOff");
                        }
                    }
                    else if (tileType == this.door)
                    {
                        if (gc.tileData[x, y, 3] == 1)
                        {
                            gc.tileObject[x, y].SendMessage("CloseDoor");
                        }
                        else
                        {
                            gc.tileObject[x, y].SendMessage("OpenDoor");
                        }
                    }
                    else if (tileType == this.crusher)
                    {
                        if (gc.tileData[x, y, 3] == 1)
                        {
                            gc.tileObject[x, y].SendMessage("CrushNow");
                        }
                        else
                        {
                            gc.tileObject[x, y].SendMessage("StopCrusher");
                        }
                    }
                    else if (tileType == this.meteor)
                    {
                        // A meteor fires once. Its cell becomes unused (0), so later presses still
                        // negate its layer 3 but match none of these branches.
                        gc.tileObject[x, y].SendMessage("GoNow");
                        gc.tileData[x, y, 0] = this.unused;
                    }
                    else if (tileType == this.treadmill)
                    {
                        // The new state, 1 or -1, is passed as the message argument.
                        gc.tileObject[x, y].SendMessage("ReverseDirection", gc.tileData[x, y, 3]);
                    }
                    else if (tileType == this.cradle)
                    {
                        // A cradle also fires once and leaves a floor tile in its cell.
                        gc.tileObject[x, y].SendMessage("LaunchRobot");
                        gc.tileData[x, y, 0] = this.floor;
                    }
                    else if (tileType == this.tube || tileType == this.pole)
                    {
                        // Only the tile with -1 in layer 2 gets the message. In Start's
                        // hand-placed layout, columns run 1 at the top, 0 in the middle and -1 at
                        // the bottom, so each tube or pole column gets one ReverseDirection per
                        // press rather than one per tile.
                        if (gc.tileData[x, y, 2] == -1)
                        {
                            gc.tileObject[x, y].SendMessage("ReverseDirection");
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// cratesToLock is the goal and cratesLocked the running count that LockCrate raises.
    /// </summary>
    public static int cratesToLock;
    public static int cratesLocked;
    /// <summary>
    /// Counts one more locked crate and shows how many remain. When the count reaches the goal and
    /// the level has not been lost, the level ends as a win. For example, with 3 to lock, the
    /// second call shows "1 TO GO" and the third sets gameStatus to 1.
    /// </summary>
    public virtual void LockCrate()
    {
        gc.cratesLocked++;
        int cratesLeft = gc.cratesToLock - gc.cratesLocked;
        // No text is set when none are left; the win steps below shrink the text group away
        // instead.
        if (cratesLeft != 0)
        {
            this.lockedText.Text = cratesLeft + " TO GO";
        }
        if (gc.cratesLocked >= gc.cratesToLock && this.gameStatus != -1)
        {
            // Stars and unlocks are stored only for story levels played outside the editor. The
            // stars the level held before this run are passed in.
            if (PlayerPrefs.GetString("editorInUse", "false") == "false" && levelData.playingCustomLevel == false)
            {
                this.UnlockLevelCheck(PlayerPrefs.GetInt(PlayerPrefs.GetString("currentLevel") + "stars", 0));
            }
            // Each ValueTo from 0 to 1 works as a timer that calls the named method when its time
            // ends: here the win menu after 0.25 seconds and StopRecording after 2.5 seconds.
            // ITweenUpdate is the empty update target each one names.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.25f, "onupdate", "ITweenUpdate", "onComplete", "ShowSuccessMessage"));
            print("SUCCESS!!!");
            this.playbackMessage.active = false;
            iTween.ScaleTo(this.lockedTextGroup, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.25f, "easetype", "easeinback"));
            this.fingerPressSquare.active = false;
            // The player is disabled and the status set to 1, so PlayerFailed ignores later hits,
            // and the camera stops following.
            gc.playerObject.BroadcastMessage("DisablePlayer");
            this.gameStatus = 1;
            this.musicObject.SendMessage("PlayWinMusic");
            Camera.main.BroadcastMessage("StopTrackingPlayer");
            // In the editor, a win with every coin collected marks the level as tested.
            if (PlayerPrefs.GetString("editorInUse", "false") == "true" && gc.coinsCollected == gc.coins)
            {
                PlayerPrefs.SetInt("levelTested", 1);
            }
            if (levelData.playingCustomLevel == true)
            {
                // Custom completion is stored per level under its lid plus "_completed".
                PlayerPrefs.SetInt(levelData.userLevels[levelData.customLevelNumber].lid + "_completed", 1);
            }
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 2.5f, "onupdate", "ITweenUpdate", "onComplete", "StopRecording"));
        }
    }
    /// <summary>
    /// Adds the stars earned this run to totalStars without counting a level's stars twice, stores
    /// the level's new best, and raises highestLevel when allowed. All coins earn 3 stars, at least
    /// half earn 2 and fewer earn 1, and only the part above oldStars is added. For example,
    /// oldStars 1 with 6 of 10 coins adds 2 - 1 = 1 star, and the level is stored with 1 + 1 = 2.
    /// </summary>
    public virtual void UnlockLevelCheck(int oldStars)
    {
        string currentLevelStr = PlayerPrefs.GetString("currentLevel");
        // The level number follows the first four characters of the name, so "b01l20" gives 20.
        int levelNumber = int.Parse(currentLevelStr.Substring(4, currentLevelStr.Length - 4));
        int totalStars = PlayerPrefs.GetInt("totalStars", 0);
        int highestLevel = PlayerPrefs.GetInt("highestLevel", 1);
        // When a level has no coins and none were collected, the two counts are equal, so that
        // case earns 3 stars.
        if (gc.coinsCollected == gc.coins)
        {
            totalStars += 3 - oldStars;
        }
        else
        {
            if (gc.coinsCollected * 1.0f / (gc.coins * 1f) >= 0.5f)
            {
                totalStars += Mathf.Clamp(2 - oldStars, 0, 3);
            }
            else
            {
                totalStars += Mathf.Clamp(1 - oldStars, 0, 3);
            }
        }
        // The level keeps its best stars: the ones held plus what was just gained.
        PlayerPrefs.SetInt(currentLevelStr + "stars", oldStars + totalStars - PlayerPrefs.GetInt("totalStars", 0));
        PlayerPrefs.SetInt("totalStars", totalStars);
        // Finishing the newest open level advances it. Levels 20, 40, 60 and 80 also need 30, 60,
        // 90 or 120 total stars, which is 1.5 per level passed.
        if (levelNumber == highestLevel)
        {
            {
                switch (levelNumber)
                {
                    case 20:
                    {
                        if (totalStars >= 30)
                        {
                            PlayerPrefs.SetInt("highestLevel", levelNumber + 1);
                        }
                        break;
                    }
                    case 40:
                    {
                        if (totalStars >= 60)
                        {
                            PlayerPrefs.SetInt("highestLevel", levelNumber + 1);
                        }
                        break;
                    }
                    case 60:
                    {
                        if (totalStars >= 90)
                        {
                            PlayerPrefs.SetInt("highestLevel", levelNumber + 1);
                        }
                        break;
                    }
                    case 80:
                    {
                        if (totalStars >= 120)
                        {
                            PlayerPrefs.SetInt("highestLevel", levelNumber + 1);
                        }
                        break;
                    }
                    default:
                    {
                        PlayerPrefs.SetInt("highestLevel", levelNumber + 1);
                        break;
                    }

                }
            }
        }
        else
        {
            // Replaying an older level can still open a gate. With highestLevel 20 and 29 stars,
            // one new star here gives 30, and highestLevel becomes 21.
            if (highestLevel == 20 && totalStars >= 30)
            {
                PlayerPrefs.SetInt("highestLevel", highestLevel + 1);
            }
            if (highestLevel == 40 && totalStars >= 60)
            {
                PlayerPrefs.SetInt("highestLevel", highestLevel + 1);
            }
            if (highestLevel == 60 && totalStars >= 90)
            {
                PlayerPrefs.SetInt("highestLevel", highestLevel + 1);
            }
            if (highestLevel == 80 && totalStars >= 120)
            {
                PlayerPrefs.SetInt("highestLevel", highestLevel + 1);
            }
        }
    }
    /// <summary>
    /// Ends the level as a loss unless it is already won (1) or lost (-1), so repeated hits or a
    /// hit after a win do nothing. The loss menu opens after 1 second when failOnLadder is 1 or 2
    /// and after 2 seconds otherwise. Recording stops after 2.5 seconds.
    /// </summary>
    public virtual void PlayerFailed()
    {
        if (this.gameStatus != -1 && this.gameStatus != 1)
        {
            if (this.failOnLadder == 1)
            {
                iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdate", "ITweenUpdate", "onComplete", "ShowFailedMessage"));
            }
            else
            {
                if (this.failOnLadder == 2)
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdate", "ITweenUpdate", "onComplete", "ShowFailedMessage"));
                }
                else
                {
                    iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 2, "onupdate", "ITweenUpdate", "onComplete", "ShowFailedMessage"));
                }
            }
            Camera.main.BroadcastMessage("StopTrackingPlayer");
            // The broadcast is skipped when the level has no robots.
            if (gc.totalRobots > 0)
            {
                this.robotGroup.BroadcastMessage("Celebrate");
            }
            this.gameStatus = -1;
            this.musicObject.SendMessage("PlayFailMusic");
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 2.5f, "onupdate", "ITweenUpdate", "onComplete", "StopRecording"));
        }
    }
    /// <summary>
    /// Opens the loss menu, then waits one second of Time.time, so canAdvance and inputActive stay
    /// false for that second.
    /// </summary>
    public virtual System.Collections.IEnumerator ShowFailedMessage()
    {
        this.winLoseMenu.SendMessage("ShowLoseMenu");
        float delay = Time.time + 1;
        while (delay > Time.time)
        {
            yield return null;
        }
        gc.canAdvance = true;
        gc.inputActive = true;
    }
    /// <summary>
    /// Same steps as ShowFailedMessage, with the win menu.
    /// </summary>
    public virtual System.Collections.IEnumerator ShowSuccessMessage()
    {
        this.winLoseMenu.SendMessage("ShowWinMenu");
        float delay = Time.time + 1;
        while (delay > Time.time)
        {
            yield return null;
        }
        gc.canAdvance = true;
        gc.inputActive = true;
    }
    /// <summary>
    /// Empty; it exists as the onupdate target named by the ValueTo timers.
    /// </summary>
    public virtual void ITweenUpdate(float theValue)
    {
    }
    public virtual void StopRecording()
    {
        // Recording is stopped only when kamcordOkay is set, and Awake clears it each level.
        if (gc.kamcordOkay)
        {
            Kamcord.StopRecording();
        }
    }
    /// <summary>
    /// Steps to the next user level, wrapping to the first after the last, and marks it played. It
    /// stores that level's data under the "userLevel" key and sets currentLevel to "userLevel",
    /// which PlayNewLevel's userLevel case leaves unchanged.
    /// </summary>
    public virtual void PlayNextCustomLevel()
    {
        levelData.customLevelNumber++;
        if (levelData.customLevelNumber >= levelData.totalUserLevels)
        {
            levelData.customLevelNumber = 0;
        }
        PlayerPrefs.SetInt(levelData.userLevels[levelData.customLevelNumber].lid + "_played", 1);
        PlayerPrefs.SetString("userLevel", levelData.userLevels[levelData.customLevelNumber].levelData);
        PlayerPrefs.SetString("currentLevel", "userLevel");
        this.PlayNewLevel();
    }
    public virtual void PlayNewLevel()
    {
        // intercept is set when a different scene is loaded instead of the next level's data.
        bool intercept = false;
        PlayerPrefs.SetFloat("currentZoom", 0.1f);
        this.loadingMessage.active = true;
        gc.currentLevel = PlayerPrefs.GetString("currentLevel");
        print("CURRENT LEVEL:" + gc.currentLevel);
        {
            switch (gc.currentLevel)
            {
                // Gate levels: with too few stars the loader scene opens instead; with enough,
                // goto default advances to the next level as usual.
                case "b01l20":
                {
                    if (PlayerPrefs.GetInt("totalStars", 0) < 30)
                    {
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("loader"));
                    }
                    else
                    {
                        goto default;
                    }
                    break;
                }
                case "b01l40":
                {
                    if (PlayerPrefs.GetInt("totalStars", 0) < 60)
                    {
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("loader"));
                    }
                    else
                    {
                        goto default;
                    }
                    break;
                }
                case "b01l60":
                {
                    if (PlayerPrefs.GetInt("totalStars", 0) < 90)
                    {
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("loader"));
                    }
                    else
                    {
                        goto default;
                    }
                    break;
                }
                case "b01l80":
                {
                    if (PlayerPrefs.GetInt("totalStars", 0) < 120)
                    {
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("loader"));
                    }
                    else
                    {
                        goto default;
                    }
                    break;
                }
                // After the last level, the outro scene plays when outroPlayed is 0, and the
                // loader opens when it holds anything else.
                case "b01l90":
                {
                    print("Outro played:" + PlayerPrefs.GetInt("outroPlayed", 0));
                    if (PlayerPrefs.GetInt("outroPlayed", 0) != 0)
                    {
                        PlayerPrefs.SetInt("outroPlayed", 1);
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("loader"));
                    }
                    else
                    {
                        intercept = true;
                        this.StartCoroutine(this.LoadLevel("outro"));
                    }
                    break;
                }
                // The name stays "userLevel", so the tile string is read from that key.
                case "userLevel":
                {
                    break;
                }
                default:
                {
                    // Advances the two digits after the first four characters. "b01l05" gives 6
                    // and becomes "b01l0" + 6 = "b01l06"; "b01l09" gives 10 and becomes "b01l" +
                    // 10 = "b01l10".
                    int levelNumber = int.Parse(gc.currentLevel.Substring(4, 2)) + 1;
                    if (levelNumber < 10)
                    {
                        gc.currentLevel = gc.currentLevel.Substring(0, 5) + levelNumber;
                    }
                    else
                    {
                        gc.currentLevel = gc.currentLevel.Substring(0, 4) + levelNumber;
                    }
                    // The solution stored for the new level, or an empty string if there is none,
                    // is copied into "solution".
                    PlayerPrefs.SetString("solution", PlayerPrefs.GetString("s_" + gc.currentLevel, string.Empty));
                    print("loading solution: " + "s_" + gc.currentLevel + " data:" + PlayerPrefs.GetString("solution"));
                    break;
                }

            }
        }
        if (!intercept)
        {
            // "-1" marks a level with no stored data, in which case nothing loads.
            string levelString = PlayerPrefs.GetString(gc.currentLevel, "-1");
            if (levelString != "-1")
            {
                PlayerPrefs.SetString("currentLevel", gc.currentLevel);
                print("processed currentLevel:" + gc.currentLevel);
                int n = 0;
                int start = 0;
                int i = 0;
                int x = 0;
                int y = 0;
                // The string holds comma-separated integers in x, then y, then layer order: 23 × 9
                // × 5 = 1035 values. They are written into levelData.tileData rather than
                // gc.tileData.
                for (x = 0; x < gc.maxX; x++)
                {
                    for (y = 0; y < gc.maxY; y++)
                    {
                        for (n = 0; n < 5; n++)
                        {
                            // i stops at the next comma or at the end of the string. The text from
                            // start to i is parsed, then i and start move past the comma. For
                            // "1,0,-1" the first three values are 1, 0 and -1.
                            while (i < levelString.Length && levelString.Substring(i, 1) != ",")
                            {
                                i++;
                            }
                            levelData.tileData[x, y, n] = UnityBuiltins.parseInt(levelString.Substring(start, i - start));
                            i++;
                            start = i;
                        }
                    }
                }
                iTween.Destructor();
                // LoadLevel shows the loading percentage while testLevel loads.
                this.StartCoroutine(this.LoadLevel("testLevel"));
            }
            else
            {
                print("LOAD FAILED!");
            }
        }
    }
    public virtual void UpdateTutorialText(float theValue)
    {
    }
    public virtual void HideTutorialText()
    {
        this.tutorialTextObject.active = false;
    }
    /// <summary>
    /// Checks whether a zapper or crusher at cell (objectX, objectY) hits the player or robots;
    /// other types are ignored. The player's cell is its position divided by 4 in x and by 7 in y,
    /// then rounded, so a player at (17, 13) is in cell (4, 2). Robots run their own check from the
    /// cell, which is sent as a Vector3.
    /// </summary>
    public virtual void CheckForCollision(int objectType, int objectX, int objectY)
    {
        if (objectType == this.zapper)
        {
            if (Mathf.Round(gc.playerObject.transform.position.x / 4) == objectX)
            {
                if (Mathf.Round(gc.playerObject.transform.position.y / 7) == objectY)
                {
                    gc.playerObject.SendMessage("PlayerZapped");
                }
            }
            if (gc.totalRobots > 0)
            {
                this.robotGroup.BroadcastMessage("CheckForZapping", new Vector3(objectX, objectY, 0));
            }
        }
        else
        {
            if (objectType == this.crusher)
            {
                if (Mathf.Round(gc.playerObject.transform.position.x / 4) == objectX)
                {
                    if (Mathf.Round(gc.playerObject.transform.position.y / 7) == objectY)
                    {
                        gc.playerObject.SendMessage("PlayerCrushed");
                    }
                }
                if (gc.totalRobots > 0)
                {
                    this.robotGroup.BroadcastMessage("CheckForCrushing", new Vector3(objectX, objectY, 0));
                }
            }
        }
    }
    public virtual void DestroyColorIndicator(Vector3 position)
    {
        this.colorIndicatorGroup.BroadcastMessage("KillSelf", position);
    }
    /// <summary>
    /// Keeps scare, sleep and decoy exclusive. Starting a scare ends any sleep and decoy and stops
    /// the previous scare location's timers before recording the new one. ScareRobot is broadcast
    /// on every call, even when one scare replaces another.
    /// </summary>
    public virtual void ScareRobots(GameObject theLocation)
    {
        // A GameObject tested in an if is true only when it is set and not destroyed.
        if (gc.robotsSleeping)
        {
            gc.robotsSleeping.SendMessage("KillAllTimers");
            this.ExitSleep(gc.robotsSleeping);
        }
        if (gc.decoyActive)
        {
            gc.decoyActive.SendMessage("KillAllTimers");
            this.HideDecoy(gc.decoyActive);
        }
        if (gc.robotsScared)
        {
            gc.robotsScared.SendMessage("KillAllTimers");
        }
        gc.robotsScared = theLocation;
        if (gc.totalRobots > 0)
        {
            this.robotGroup.BroadcastMessage("ScareRobot");
        }
    }
    /// <summary>
    /// Only the location that started the current scare can end it, so an older location ending
    /// does not cancel a newer scare.
    /// </summary>
    public virtual void UnscareRobots(GameObject theLocation)
    {
        if (gc.robotsScared == theLocation)
        {
            if (gc.totalRobots > 0)
            {
                this.robotGroup.BroadcastMessage("UnscareRobot");
            }
            gc.robotsScared = null;
        }
    }
    /// <summary>
    /// Ends any decoy and scare first. EnterSleep is broadcast only when no sleep was active, so
    /// replacing one sleep location with another just stops the old one's timers.
    /// </summary>
    public virtual void EnterSleep(GameObject theLocation)
    {
        if (gc.decoyActive)
        {
            gc.decoyActive.SendMessage("KillAllTimers");
            this.HideDecoy(gc.decoyActive);
        }
        if (gc.robotsScared)
        {
            gc.robotsScared.SendMessage("KillAllTimers");
            this.UnscareRobots(gc.robotsScared);
        }
        if (gc.robotsSleeping)
        {
            gc.robotsSleeping.SendMessage("KillAllTimers");
        }
        else
        {
            if (gc.totalRobots > 0)
            {
                this.robotGroup.BroadcastMessage("EnterSleep");
            }
        }
        gc.robotsSleeping = theLocation;
    }
    /// <summary>
    /// Ignored unless theLocation is the current sleep location.
    /// </summary>
    public virtual void ExitSleep(GameObject theLocation)
    {
        if (gc.robotsSleeping == theLocation)
        {
            if (gc.totalRobots > 0)
            {
                this.robotGroup.BroadcastMessage("ExitSleep");
            }
            gc.robotsSleeping = null;
        }
    }
    /// <summary>
    /// decoyX and decoyY hold the decoy's cell, set in ShowDecoy.
    /// </summary>
    public static GameObject decoyActive;
    public static int decoyX;
    public static int decoyY;
    public virtual void ShowDecoy(GameObject theLocation)
    {
        if (gc.robotsSleeping)
        {
            gc.robotsSleeping.SendMessage("KillAllTimers");
            this.ExitSleep(gc.robotsSleeping);
        }
        if (gc.robotsScared)
        {
            gc.robotsScared.SendMessage("KillAllTimers");
            this.UnscareRobots(gc.robotsScared);
        }
        if (gc.decoyActive)
        {
            gc.decoyActive.SendMessage("KillAllTimers");
        }
        gc.decoyActive = theLocation;
        // These truncate toward zero instead of rounding as CheckForCollision does: x = 11 gives
        // 2.75, stored as 2, where Mathf.Round would give 3.
        gc.decoyX = (int)(gc.decoyActive.transform.position.x / 4);
        gc.decoyY = (int)(gc.decoyActive.transform.position.y / 7);
    }
    /// <summary>
    /// Clears the decoy only if theLocation is the active one.
    /// </summary>
    public virtual void HideDecoy(GameObject theLocation)
    {
        if (gc.decoyActive == theLocation)
        {
            gc.decoyActive = null;
        }
    }
    public virtual void ShakeCamera(float amount, float duration)
    {
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", new Vector3(amount, amount, 0), "time", duration, "easetype", "easeoutsine"));
        // The background shakes three times as far as the camera, over the same time.
        iTween.ShakePosition(this.background, iTween.Hash("amount", new Vector3(3 * amount, 3 * amount, 0), "time", duration, "easetype", "easeoutsine"));
    }
    /// <summary>
    /// Starts loading the scene and shows progress each frame as a whole percent, so a progress of
    /// 0.42 shows "42%".
    /// </summary>
    public virtual System.Collections.IEnumerator LoadLevel(string scene)
    {
        AsyncOperation async = Application.LoadLevelAsync(scene);
        this.loadingText.SetActiveRecursively(true);
        while (!async.isDone)
        {
            this.loadingPercentText.Text = Mathf.RoundToInt(async.progress * 100) + "%";
            yield return null;
        }
    }
    public virtual void PauseGameplay()
    {
        // Records when the pause began and freezes all iTween motion. hammer.FixedUpdate freezes
        // its animation while gameplayPaused is true.
        gc.levelTimePause = (int)Time.time;
        iTween.Pause();
        gc.gameplayPaused = true;
        this.musicObject.SendMessage("MuteMusic");
        this.touchInput.SendMessage("DragControllerOn");
    }
    public virtual void UnpauseGameplay()
    {
        // Shifts the level start forward by the pause length, so paused time is not counted. With
        // a start of 10, a pause at 30 and a resume at 45, levelTime becomes 25, so 20 seconds
        // have elapsed at 45. Both values are whole seconds.
        gc.levelTime = (int)(gc.levelTime + (Time.time - gc.levelTimePause));
        iTween.Resume();
        gc.gameplayPaused = false;
        this.musicObject.SendMessage("UnmuteMusic");
        this.touchInput.SendMessage("DragControllerOff");
    }
    public static float[,] timers;
    public static GameObject[] timerSlots;
    /// <summary>
    /// Removes theTimer from the slot list by shifting later slots down one and clearing index 11.
    /// It then sends each remaining timer its index, so the icons line up without gaps. For
    /// example, with timers A, B and C in slots 0 to 2, removing A leaves B at 0 and C at 1.
    /// </summary>
    public virtual void UpdateTimerSlots(GameObject theTimer)
    {
        int n = 0;
        for (n = 0; n < gc.timerSlots.Length; n++)
        {
            if (gc.timerSlots[n] == theTimer)
            {
                for (int m = n; m < gc.timerSlots.Length - 1; m++)
                {
                    gc.timerSlots[m] = gc.timerSlots[m + 1];
                }
                gc.timerSlots[11] = null;
            }
        }
        for (n = 0; n < gc.timerSlots.Length; n++)
        {
            if (gc.timerSlots[n])
            {
                gc.timerSlots[n].SendMessage("PositionIcon", n);
            }
        }
    }
    public static bool solutionUsed;
    /// <summary>
    /// canAdvance and inputActive are cleared in Awake and set one second after the win or loss
    /// menu opens.
    /// </summary>
    public static bool canAdvance;
    public GameObject musicObject;
    public SpriteText lockedText;
    public GameObject lockedTextGroup;
    public GameObject loadingMessage;
    public GameObject nextLevelButton;
    public GameObject tutorialMenu;
    public SpriteText tutorialText;
    public GameObject tutorialTextObject;
    public GameObject inGameTutorialMenu;
    public SpriteText inGameTutorialText;
    public GameObject uploadButton;
    public GameObject parseDatabase;
    public GameObject colorIndicatorGroup;
    public GameObject background;
    public GameObject directionController;
    public levelData levelDataScript;
    public levelManager levelManagerScript;
    /// <summary>
    /// Set to 0 in Start. PlayerFailed waits 1 second instead of 2 when it is 1 or 2.
    /// </summary>
    public int failOnLadder;
    public int robotOnLadder;
    public static bool joystickActive;
    /// <summary>
    /// 0 while playing (set in Awake), 1 after a win and -1 after a loss. PlayerFailed acts only at
    /// 0 by this, and LockCrate will not win after a loss.
    /// </summary>
    public int gameStatus;
    public GameObject updateDatabase;
    public GameObject winLoseMenu;
    public GameObject fingerPressSquare;
    public static string currentLevel;
    public static bool kamcordOkay;
    public GameObject playbackMessage;
    public static bool inputActive;
    public static bool gameConnected;
    public virtual void Main()
    {
    }
}
