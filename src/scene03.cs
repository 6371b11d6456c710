/*
 * Runs the third intro scene as five stages. In them robot1 carries a crate into a lock, the
 * player runs, robot2 drops a second crate and both robots collapse, and a last press starts
 * loading. FixedUpdate moves the robots every step and triggers each crate drop by position.
 * ButtonPressed changes the stage, caption and player actions. Both methods read and write
 * currentStage, robot1Direction and the crate lock flags.
 */
using System;
using UnityEngine;

[Serializable]
public class scene03 : MonoBehaviour
{
	private void Start()
	{
		this.player.SendMessage("ClimbDownNow");
		// Direction 1 sends robot1 rightward from its scene position during stage 1.
		this.robot1Direction = 1;
		this.crate1Locked = false;
		this.currentStage = 1;
		this.crate2Locked = false;
		this.theText.Text = "On the mothership, our Hero discovers that they're turning our resources into pods to power their ship!";
	}

	private void FixedUpdate()
	{
		Vector3 position = this.robot1.transform.position;
		// The direction scales the step: 1 moves robot1 right 0.07 per fixed step, -1 moves it
		// left and 0 holds it.
		position.x = position.x + this.robot1Direction * 0.07f;
		this.robot1.transform.position = position;
		// The lock flag makes this drop fire only once, even though robot1 stays past -8.25 for
		// many steps.
		if (this.robot1.transform.position.x > -8.25f && !this.crate1Locked)
		{
			this.Robot1DropCrate();
		}
		if (this.robot1.transform.position.x > -3f)
		{
			this.robot1Direction = -1;
		}
		// Turns robot1 by 12 degrees per step toward yaw 90 and clamps it there. Floor lets a
		// value like 90.0001 count as arrived. From 270 the turn takes 15 steps.
		if (this.robot1Direction == -1 && Mathf.Floor(this.robot1.transform.eulerAngles.y) != 90f)
		{
			Vector3 eulerAngles = this.robot1.transform.eulerAngles;
			eulerAngles.y = eulerAngles.y - 12f;
			this.robot1.transform.eulerAngles = eulerAngles;
			if (this.robot1.transform.eulerAngles.y < 90f)
			{
				Vector3 eulerAngles2 = this.robot1.transform.eulerAngles;
				eulerAngles2.y = 90f;
				this.robot1.transform.eulerAngles = eulerAngles2;
			}
		}
		// Past x -24 the robot stops, which ends its walk back.
		if (this.robot1.transform.position.x < -24f)
		{
			this.robot1Direction = 0;
		}
		// In stage 3 robot1 starts at x -28, so the check above sets its direction to 0 after the
		// first step. This block alone then walks it right at 0.07, while robot2 walks left at the
		// same rate.
		if (this.currentStage == 3)
		{
			Vector3 robot1Position = this.robot1.transform.position;
			robot1Position.x = robot1Position.x + 0.07f;
			this.robot1.transform.position = robot1Position;
			Vector3 robot2Position = this.robot2.transform.position;
			robot2Position.x = robot2Position.x - 0.07f;
			this.robot2.transform.position = robot2Position;
			// Moving to stage 4 before the drop stops this block from running again, and the
			// crate2 lock guards the drop as well.
			if (this.robot2.transform.position.x < 9f && !this.crate2Locked)
			{
				this.currentStage = 4;
				this.Robot2DropCrate();
			}
		}
	}

	private void Robot1DropCrate()
	{
		// Reparents the crate group to this scene object and gives it a fixed world position and
		// zero rotation, so the tweens below start from a known pose.
		this.audio.PlayOneShot(this.crateLockedSound);
		this.crate1Group.transform.parent = base.gameObject.transform;
		this.crate1Group.transform.position = new Vector3(-8f, 1.5f, 0f);
		this.crate1Group.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		// Three scale tweens chained by delay make a squash and stretch. The crate squashes to 1.2
		// by 0.5 over 0 to 0.15 s, stretches to 0.8 by 1.2 over 0.15 to 0.3 s, then settles to 1
		// with an overshooting ease that ends at 0.5 s. The cage uses the same timing.
		iTween.ScaleTo(this.crate1Group, iTween.Hash(
			"scale",
			new Vector3(1.2f, 0.5f, 1f),
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crate1Group, iTween.Hash(
			"scale",
			new Vector3(0.8f, 1.2f, 1f),
			"delay",
			0.15f,
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crate1Group, iTween.Hash(
			"scale",
			new Vector3(1f, 1f, 1f),
			"delay",
			0.3f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			"easeoutback"
		));
		iTween.ScaleTo(this.crateCage1, iTween.Hash(
			"scale",
			new Vector3(1.2f, 0.5f, 1f),
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crateCage1, iTween.Hash(
			"scale",
			new Vector3(0.8f, 1.2f, 1f),
			"delay",
			0.15f,
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crateCage1, iTween.Hash(
			"scale",
			new Vector3(1f, 1f, 1f),
			"delay",
			0.3f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			"easeoutback"
		));
		// Without islocal this target is in world space, so the crate drops from y 1.5 to 1 and
		// moves back to z 2.5 in 0.3 s.
		iTween.MoveTo(this.crate1Group, iTween.Hash(
			"position",
			new Vector3(-8f, 1f, 2.5f),
			"time",
			0.3f
		));
		this.crate1.animation.Play("crateLocked");
		this.crate1Locked = true;
		// Copying the clip time lets the crossfade to the plain walk continue the stride instead
		// of restarting it.
		this.robot1.animation["robotWalking"].time = this.robot1.animation["robotWalkingWithCrate"].time;
		this.robot1.animation.CrossFade("robotWalking", 0.3f);
	}

	private void Robot2DropCrate()
	{
		// Uses the same squash, stretch and drop as Robot1DropCrate, but moves from (8.5, 9.5, 0)
		// to (8, 8, 2.5) and also plays the collapse sound.
		this.audio.PlayOneShot(this.crateLockedSound);
		this.audio.PlayOneShot(this.robotCollapseSound);
		this.crate2Group.transform.parent = base.gameObject.transform;
		this.crate2Group.transform.position = new Vector3(8.5f, 9.5f, 0f);
		this.crate2Group.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		iTween.ScaleTo(this.crate2Group, iTween.Hash(
			"scale",
			new Vector3(1.2f, 0.5f, 1f),
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crate2Group, iTween.Hash(
			"scale",
			new Vector3(0.8f, 1.2f, 1f),
			"delay",
			0.15f,
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crate2Group, iTween.Hash(
			"scale",
			new Vector3(1f, 1f, 1f),
			"delay",
			0.3f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			"easeoutback"
		));
		iTween.ScaleTo(this.crateCage2, iTween.Hash(
			"scale",
			new Vector3(1.2f, 0.5f, 1f),
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crateCage2, iTween.Hash(
			"scale",
			new Vector3(0.8f, 1.2f, 1f),
			"delay",
			0.15f,
			"time",
			0.15f,
			"islocal",
			true,
			"easetype",
			"easeinoutsine"
		));
		iTween.ScaleTo(this.crateCage2, iTween.Hash(
			"scale",
			new Vector3(1f, 1f, 1f),
			"delay",
			0.3f,
			"time",
			0.2f,
			"islocal",
			true,
			"easetype",
			"easeoutback"
		));
		iTween.MoveTo(this.crate2Group, iTween.Hash(
			"position",
			new Vector3(8f, 8f, 2.5f),
			"time",
			0.3f
		));
		this.crate2.animation.Play("crateLocked");
		this.crate2Locked = true;
		// Both robots crossfade quickly into the collapse clip and are set to yaw 0, so they fall
		// facing the same way.
		this.robot1.animation.CrossFade("robotCollapsing", 0.1f);
		Vector3 eulerAngles = this.robot1.transform.eulerAngles;
		eulerAngles.y = 0f;
		this.robot1.transform.eulerAngles = eulerAngles;
		this.robot2.animation.CrossFade("robotCollapsing", 0.1f);
		Vector3 eulerAngles2 = this.robot2.transform.eulerAngles;
		eulerAngles2.y = 0f;
		this.robot2.transform.eulerAngles = eulerAngles2;
	}

	private void TurnRobot1()
	{
		print("Turn robot");
	}

	private void ButtonPressed()
	{
		// Stage 1 is handled by the else branch. Stage 3 matches no branch, so presses there are
		// ignored until robot2's drop moves the scene to stage 4.
		if (this.currentStage != 1)
		{
			if (this.currentStage == 2)
			{
				this.currentStage = 3;
				// Placing robot1 at x -28 with yaw 270 and direction -1 sets up the stage 3 walk
				// in FixedUpdate.
				this.robot1Direction = -1;
				Vector3 eulerAngles = this.robot1.transform.eulerAngles;
				eulerAngles.y = 270f;
				this.robot1.transform.eulerAngles = eulerAngles;
				Vector3 position = this.robot1.transform.position;
				position.x = -28f;
				this.robot1.transform.position = position;
				this.theText.Text = "By hacking the computers, our Hero switches the energy flow and causes the pods to be a power drain!";
				// Passes 1 to the player's StartRunning, the opposite sign from the stage 1 press.
				this.player.SendMessage("StartRunning", 1);
			}
			else if (this.currentStage == 4)
			{
				this.player.SendMessage("ClimbUpNow");
				this.currentStage = 5;
				this.theText.Text = "Now, plug in all of the power pods on this ship and we'll STOP THE BOTS!!!";
			}
			else if (this.currentStage == 5)
			{
				// The coroutine is started on introInputScript, so it runs under that component
				// rather than this one.
				this.introInputScript.StartCoroutine(this.introInputScript.StartLoad());
			}
		}
		else
		{
			this.currentStage = 2;
			// If the press comes before the drop, robot1 is moved to x -8. Its next step gives
			// -8.07, which is past -8.25, so the crate drops at once and the walk back begins.
			if (!this.crate1Locked)
			{
				Vector3 position = this.robot1.transform.position;
				position.x = -8f;
				this.robot1.transform.position = position;
				this.robot1Direction = -1;
			}
			this.theText.Text = "Our Hero, having watched every \"aliens attacking Earth\" movie ever made, has a plan.";
			Vector3 playerPosition = this.player.transform.position;
			playerPosition.y = 7f;
			this.player.transform.position = playerPosition;
			this.player.SendMessage("StartRunning", -1);
		}
	}

	public GameObject robot1;

	public GameObject crate1;

	public GameObject crate1Group;

	public bool crate1Locked;

	public GameObject crateCage1;

	public bool robot1Turned;

	/// <summary>
	/// Holds -1, 0 or 1 and multiplies the 0.07 step in FixedUpdate.
	/// </summary>
	public int robot1Direction;

	public GameObject robot2;

	public GameObject crate2;

	public GameObject crate2Group;

	public bool crate2Locked;

	public GameObject crateCage2;

	public introInput introInputScript;

	/// <summary>
	/// Goes from 1 to 5; ButtonPressed and the robot2 drop move it forward.
	/// </summary>
	public int currentStage;

	public SpriteText theText;

	public GameObject player;

	public bool playerClimbing;

	public AudioClip crateLockedSound;

	public AudioClip robotCollapseSound;
}
