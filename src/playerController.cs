/*
 * Drives the player character as a Unity component. Awake clears the static state that outlives a
 * scene load and, when a one-shot PlayerPrefs flag is set, loads a stored solution string for
 * playback. Start sets up animation layering, spawns the beam-in effect, resets per-level fields
 * and derives the player's grid cell from its world position. A one-second iTween tween keeps
 * input off until DelayInputComplete runs. Each frame, Update either pauses the player or samples
 * joystick and D-pad axes into boolean flags.
 */
using UnityEngine;

[System.Serializable]
public partial class playerController : MonoBehaviour
{

	/// <summary>
	/// Replaced in Awake by the component found on the object named "gameController", so an
	/// Inspector value here does not last past Awake.
	/// </summary>
	public gc gc;
	gapBeam gapBeamScript;
	poleController climbingPoleScript;
	cameraTarget cameraTargetScript;
	
	public GameObject keyboardSmoke;
	
	public GameObject playerBeamsIn;
	public GameObject shadow;
	public GameObject computerContact1;
	public GameObject computerContact2;
	public GameObject microphone;
	public GameObject colorIndicatorGroup; // set inactive to disable
	public GameObject cursor;
	
	// Owned crate
	public static GameObject crateCageObject;
	
	// touchInput
	public touchInput touchInputScript;
	
	public GameObject playerArrow;
	public GameObject playerGeo;
	
	public static bool playerIsActive;
	public static bool playerIsStarting;
	float startDelay;
	
	public Transform spineBone;
	
	
	// States
	int idleSliding = -3;
	/// <summary>
	/// States are plain ints compared against playerStatus. The idle variants are negative, and
	/// failed is 10; DelayInputComplete checks for failed before enabling input.
	/// </summary>
	int idleClimbing = -2;
	int idleRunning = -1;
	int idle = 0;
	int running = 1;
	int climbing = 2;
	int sliding = 3;
	int dragging = 4;
	int enterLevel = 5;
	int hiding = 6;
	int transporting = 7;
	bool playerPaused;
	int failed = 10;
	
	int climbingPole;
	
	int slidingDirection = 1;
	int unused;	
	
	// Touching
	int floor     = 1;
	/// <summary>
	/// Codes for what the player touches, numbered 1 to 8.
	/// </summary>
	int ladder    = 2;
	int pole      = 3;
	int tube      = 4;
	int player    = 5;
	int robot     = 6;
	int computer  = 7;
	int crate     = 8;
	
	/// <summary>
	/// The position and direction pairs both use plus or minus 1, so a direction can be compared
	/// directly with an end position.
	/// </summary>
	int atTop = 1;
	int atBottom = -1;
	int goingUp = 1;
	int goingDown = -1;
	
	// How long of a wall should the player traverse while climbing
	public float playerMoveDistance;
	
	// touching ladder
	int touchingLadderTop;
	int touchingLadderMiddle;
	int touchingLadderBottom;
	
	// touching pole
	int touchingPoleTop;
	int touchingPoleBottom;
	
	// touching floor
	bool touchingRightEdge;
	bool touchingLeftEdge;
	
	// touching locked crate
	int touchingLockedCrate;
	
	// touching computer
	int touchingComputer;
	int touchingComputerX;
	int touchingComputerY;

	// Climbing/Sliding locations
	float climbingLocationX;
	float climbingLocationY;
	float slidingLocationX;
	float slidingLocationY;
	
	// Player Hold Controls
	
	public GameObject crateAvailable;
	public GameObject crateOwned;
	public bool pickingUpCrate;
	
	// Crate tracker
	public int touchingCrates;
	
	// Draggable crates
	public GameObject draggableCrate1;
	public GameObject draggableCrate2;
	public GameObject draggableCrate3;
	public int draggableCrates;
	public bool draggingCrate;
	
	int crateLocationY;
	
	public static GameObject ownedCrate;
	
	// Player Animation
	public static string currentAnim = "idle";
	public static string newAnim = "idle";
	
	// Player status
	public static int playerStatus;
	
	string playerAnim = "enterLevel";
	
	// Which direction the player is facing
	int previousDirection;
	
	// Directional button states
	bool previousUp;
	bool previousDown;
	bool previousLeft;
	bool previousRight;

	// Most recently pressed U/D key
	float closestVertical;
	int lastHorizontal;
	int lastVertical;
	
	// Automatic playback button states
	bool transporterUp;
	bool transporterDown;
	bool transporterLeft;
	bool transporterRight;
	
	
	// Public buttons
	public static bool upPressed;
	public static bool downPressed;
	public static bool leftPressed;
	public static bool rightPressed;
	public static int lastUpDownPressed;
	public static bool buttonDown;

	public static bool actionButtonPressed;
	public static bool crateButtonPressed;
	public static bool buttonPressed;

	public static bool selectingTransporter;
	
	// Public variants hack
	public static bool upPB;
	public static bool downPB;
	public static bool leftPB;
	public static bool rightPB;
	public static bool buttonPB;
	
	
	// Player location
	public static int playerX;
	public static int playerY;
	
	public float cameraZ;
	
	// Player variant color material
	public Material playerMaterial1;
	public Material playerMaterial2;
	
	int requestedDirection;
	int requestedHoriz;
	int requestedVert;
	
	public static bool fadingAnim;
	
	bool actionButtonDown;
	bool crateButtonDown;
	
	GameObject currentGap;
	
	// Play back commands - addition
	int commandMove;
	int commandMoveCompleted;

	public static bool autoPilotActive;
	public int autoPilotHoriz; // left = -1, right = 1
	int autoPilotVert;
	int autoPilotVertPrevious;
	int onTreadmill;
	/// <summary>
	/// Start allocates two slots, both zero vectors.
	/// </summary>
	Vector3[] treadmillLocation;
	
	public static int targetX;
	public static int targetY;
	public static float exactX;
	public static float exactY;
	
	bool enteringHiding;
	bool leavingHiding;
	
	bool enteringTransporter;
	bool leavingTransporter;
	
	bool crated;
	bool zapped;
	bool crushed;
	bool meteored;
	bool bombed;
	
	/// <summary>
	/// Start allocates 28 entries, all 0.
	/// </summary>
	float[] animSpeed;
	
	// Autocrate setting
	public static int autoCrate;
	
	// Stuck on crate
	public bool robotTouchingOwnedCrate;
	public bool stuckCrateTouchingOwnedCrate;
	
	bool inFreeFall;
	
	// Audio
	public AudioClip footstepSound;
	public AudioClip ladderSound;
	public AudioClip explosionSound;
	public AudioClip zappedSound;
	public AudioClip transporterSound;
	public AudioClip sidewalkSound;
	public AudioClip tubeSound;
	public AudioClip coinSound;
	public AudioClip scurrySound;
	public AudioClip playerCaughtSound;
	public AudioClip playerCaughtFromAboveSound;
	public AudioClip playerCaughtFromBelowSound;
	
	// Crate editor data
	public int crateX;
	public int crateY;
	
	public GameObject directionControllerGroup;
	public GameObject zoomGroup;
	
	// Recording gameplay solutions
	public string playbackRecording;
	public string gameplaySolution;
	public string compressedGameplaySolution;
	
	public int repeatPlayback;
	public int repeatValue;
	public int currentRepeat;
	
	public int gameplaySolutionCursor;
	public bool playingSolution;
	
	public bool joystickUp;
	public bool joystickDown;
	public bool joystickLeft;
	public bool joystickRight;
	
	public bool joystickButton;

	/// <summary>
	/// Runs before Start. Static fields keep their values across scene loads, so each one the level
	/// relies on is reset here.
	/// </summary>
	public virtual void Awake() {
		
		// Reset player; the static status is cleared here, before the tutorial reads it, so the
		// last level's status and an unfinished transporter choice do not carry over.
		playerStatus = idle;
		selectingTransporter = false;
		playerIsActive = false;
		playerIsStarting = true;
		playingSolution = false;
		gc.solutionUsed = false;
		
		// Clears all five public-variant button flags so no press from the previous level carries
		// over.
		upPB = false;
		downPB = false;
		leftPB = false;
		rightPB = false;
		buttonPB = false;
		

		// Needs an active object named "gameController". If none exists, Find returns null and the
		// next line throws.
		GameObject gameController = GameObject.Find("gameController");
        gc = (gc)gameController.GetComponent("gc");
		
		if (PlayerPrefs.GetInt("playSolution",0) == 1) {
			gc.playbackMessage.active = true;
			// Refresh events for back button
			gc.solutionUsed = true;
			playingSolution = true;
			gameplaySolution = PlayerPrefs.GetString("solution", string.Empty);
			
			// An empty stored solution is replaced with a fixed comma-separated default, so
			// playback always has content to step through.
			if (gameplaySolution == string.Empty)
				gameplaySolution = "0,0,0,";
			
			PlayerPrefs.SetInt("playSolution",0);
		}
		
		// Playback reads the solution string from its first character.
		gameplaySolutionCursor = 0;

		// Overwrites any Inspector assignment with the object found by name.
		colorIndicatorGroup = GameObject.Find("colorIndicatorGroup");
					
		GameObject gameInput = GameObject.Find("touchInput");
        touchInputScript = (touchInput) gameInput.GetComponent("touchInput");
		
		commandMove = 0;
		commandMoveCompleted = 0;
		autoPilotActive = false;
		autoPilotHoriz = 0;
		autoPilotVert = 0;
		autoCrate = 0;
		robotTouchingOwnedCrate = false;
		stuckCrateTouchingOwnedCrate = false;
		onTreadmill = 0;
		
		crateAvailable = null;
		crateOwned = null;
		pickingUpCrate = false;
		
		playbackRecording = string.Empty;
		compressedGameplaySolution = string.Empty;
		
		actionButtonPressed = false;

		
	}

	/// <summary>
	/// Runs after every Awake in the scene, so gc and touchInputScript are already set when it
	/// starts.
	/// </summary>
	public virtual void Start() {
		
		
		// The tweened value is never used; the tween only acts as a one-second timer. iTween calls
		// DelayUpdate by name on each step and DelayInputComplete when it finishes.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0, 
			"to", 1, 
			"time", 1, 
			"onupdate", "DelayUpdate", 
			"oncomplete", "DelayInputComplete"
			)
		);

		
		// Loop player audio.
		audio.loop = true;
		

		iCadeBinding.setActive(true);

		// Layer 1 in Blend mode, with spineBone as the mixing transform, limits the button-press
		// motion to the spine and its children. The base animation keeps running on layer 0, and
		// speed 2 plays the press twice as fast.
		animation["runningButtonPress"].AddMixingTransform(spineBone);
		animation["runningButtonPress"].blendMode = AnimationBlendMode.Blend;
		animation["runningButtonPress"].layer = 1;
		animation["runningButtonPress"].weight = 1;
		animation["runningButtonPress"].time = 0;
		animation["runningButtonPress"].speed = 2;

		
		// Make these faster
		animation["idleButtonPress"].speed = 1.33f;
		animation["enterLevel"].speed = 1.5f;
		

		// Begins in the entry animation, with idle as the requested next animation.
		currentAnim = "enterLevel";
		newAnim = "idle";

		fadingAnim = false;

		enteringHiding = false;
		leavingHiding = false;

		crated = false;
		zapped = false;
		crushed = false;
		meteored = false;
		bombed = false;
	
		touchingLockedCrate = 0;

		// The effect spawns at the player's position with its X rotation forced to 90, keeping its
		// Y and Z angles.
		GameObject beamsIn = (GameObject) Instantiate(playerBeamsIn, transform.position, Quaternion.identity);
		
		beamsIn.transform.eulerAngles = new Vector3(90, beamsIn.transform.eulerAngles.y, beamsIn.transform.eulerAngles.z);
		
		// Make sure the owned crate data is fresh and clean
		ownedCrate = null;
		
		computerContact1 = null;
		computerContact2 = null;
		
		playerStatus = idle;
		
		draggableCrates = 0;
		draggingCrate = false;
		
		microphone = GameObject.Find("microphone");
		
		// playerArrow parent to microphone
		playerArrow.transform.parent = microphone.transform;
		// The arrow now follows the microphone object found by name, and stays hidden until
		// something activates it.
		playerArrow.active = false;
		
		actionButtonDown = false;
		crateButtonDown = false;
		
		requestedDirection = 0;
		requestedHoriz = 0;
		requestedVert = 0;
		
		cursor = GameObject.Find("cursorGroup");
		
	
		inFreeFall = false;
		
		
		// Grid cells are 4 units wide and 7 tall. Mathf.Round sends halves to the even integer: x
		// = 10 gives 2.5, which rounds to 2, while x = 14 gives 3.5, which rounds to 4. A y of 21
		// gives cell 3.
		playerX = (int)Mathf.Round(transform.position.x / 4);
		playerY = (int)Mathf.Round(transform.position.y / 7);
		
		treadmillLocation = new Vector3[2];
		
		animSpeed = new float[28];
		
		joystickUp = false;
		joystickDown = false;
		joystickLeft = false;
		joystickRight = false;

		joystickButton = false;
		
		
	}
	
	/// <summary>
	/// Intentionally empty, because iTween needs a named method for its onupdate callback.
	/// </summary>
	public virtual void DelayUpdate(float theValue) {
		
	}
	
	/// <summary>
	/// The only place shown that sets playerIsActive to true. If the player failed during the
	/// delay, input stays off and playerIsStarting stays true.
	/// </summary>
	public virtual void DelayInputComplete() {
		if (playerStatus != failed) {
			playerIsActive = true;
			playerIsStarting = false;
		}
	}
	
	/// <summary>
	/// Replaces only the X scale, keeping Y and Z, so it can be driven by a single float value.
	/// </summary>
	public virtual void ScalePlayerX(float scaleValue) {
		transform.localScale = new Vector3(scaleValue,transform.localScale.y, transform.localScale.z);
	}
	
	public virtual void ScalePlayerY(float scaleValue) {
		transform.localScale = new Vector3(transform.localScale.x, scaleValue, transform.localScale.z);
	}
	
	
	/// <summary>
	/// While gameplay is paused, PausePlayer is called only while playerPaused is false. The early
	/// return also skips the flag reset, so the joystick flags keep their last values until play
	/// resumes.
	/// </summary>
	public virtual void Update () {

		if (gc.gameplayPaused) {
			if (!playerPaused) PausePlayer();
			return;
		}

		// Joystick
		joystickUp = false;
		joystickDown = false;
		joystickLeft = false;
		joystickRight = false;
		
		joystickButton = false;

		if (playerIsActive) {
			// Either the analog stick or the D-pad counts. Both directions can be set at once, for
			// example when Vertical > 0 while DPadUD < 0.
			if ((Input.GetAxis("Vertical") > 0) || (Input.GetAxis("DPadUD")  > 0)) joystickUp = true;
			
			if ((Input.GetAxis("Vertical") < 0) || (Input.GetAxis("DPadUD")  < 0)) joystickDown = true;
			
			if ((Input.GetAxis("Horizontal") < 0) || (Input.GetAxis("DPadLR")  < 0)) joystickLeft = true;
			
			if ((Input.GetAxis("Horizontal") > 0) || (Input.GetAxis("DPadLR")  > 0)) joystickRight = true;
			
			// Unlike the axes, GetKeyDown is true only on the frame the button goes down, so
			// holding it does not repeat.
			if (Input.GetKeyDown(KeyCode.JoystickButton0)) joystickButton = true;
		}
	}

}
