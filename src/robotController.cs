using UnityEngine;
using System.Collections;

/// <summary>
/// A robot walks its floor in the direction it faces and turns back where the floor ends (an
/// empty or meteor cell or the grid's side, where the editor puts its edges) or at a wall or a
/// closed door. Catching is the player's side; the robot only stops. A cradle robot waits until
/// LaunchRobot. Zapped, crushed, hit by a meteor or a hammer, or bombed, it explodes and is
/// counted out of gc.totalRobots.
/// </summary>
[System.Serializable]
public class robotController : MonoBehaviour
{
    public GameObject robotExplosion;
    public float robotSpeed = 4;
    public int direction;
    public bool walking;
    public bool scared;
    public bool sleeping;
    public bool exploded;
    public virtual void Start()
    {
        // The editor's robots have no gameController and stand where they are placed.
        if (!GameObject.Find("gameController"))
        {
            return;
        }
        // The builder turns the robot as its stored tile says (-601 faces left at 90 degrees).
        this.Face(Mathf.Abs(this.transform.eulerAngles.y - 90) < 1 ? -1 : 1);
        if (gc.tileData[(int)Mathf.Round(this.transform.position.x / 4), (int)Mathf.Round(this.transform.position.y / 7), 0] == 19)
        {
            this.animation.Play("cradleIdle");
        }
        else
        {
            this.LaunchRobot();
        }
    }
    public virtual void FixedUpdate()
    {
        if (!this.walking || this.sleeping || gc.gameplayPaused)
        {
            return;
        }
        Vector3 position = this.transform.position;
        int x = (int)Mathf.Round(position.x / 4);
        int y = (int)Mathf.Round(position.y / 7);
        bool drawn = false;
        // Scared robots keep away from the player; a decoy on their floor draws them to it.
        if (this.scared && gc.playerObject)
        {
            drawn = true;
            this.Face(position.x < gc.playerObject.transform.position.x ? -1 : 1);
        }
        else if (gc.decoyActive && gc.decoyY == y)
        {
            drawn = true;
            if (Mathf.Abs(gc.decoyX * 4 - position.x) < this.robotSpeed * Time.deltaTime)
            {
                return;
            }
            this.Face(gc.decoyX * 4 > position.x ? 1 : -1);
        }
        // From the middle of its cell on, the robot looks at the next cell it walks into.
        if ((position.x - x * 4) * this.direction >= 0 && !this.Walkable(x + this.direction, y))
        {
            position.x = x * 4;
            if (!drawn)
            {
                this.Face(-this.direction);
            }
        }
        else
        {
            position.x = position.x + this.direction * this.robotSpeed * Time.deltaTime;
        }
        this.transform.position = position;
    }
    public virtual bool Walkable(int x, int y)
    {
        if (x < 0 || x >= gc.totalX)
        {
            return false;
        }
        int tile = gc.tileData[x, y, 0];
        // 0 empty, 17 meteor, 10 wall, 15 door (closed while layer 3 is 1).
        return tile != 0 && tile != 17 && tile != 10 && !(tile == 15 && gc.tileData[x, y, 3] == 1);
    }
    public virtual void Face(int dir)
    {
        this.direction = dir;
        // Facing right is -90 degrees and left 90, as the editor turns its robots.
        Vector3 angles = this.transform.eulerAngles;
        angles.y = -90 * dir;
        this.transform.eulerAngles = angles;
    }
    public virtual void LaunchRobot()
    {
        this.walking = true;
        this.animation.Play("walk");
    }
    public virtual void GoAwayFromPlayer()
    {
        this.Face(this.transform.position.x < gc.playerObject.transform.position.x ? -1 : 1);
    }
    public virtual void CaughtPlayer(Vector3 playerPosition)
    {
        this.walking = false;
        this.Face(playerPosition.x > this.transform.position.x ? 1 : -1);
    }
    public virtual void Celebrate()
    {
        this.walking = false;
        this.animation.Play("celebrate");
    }
    public virtual void ScareRobot()
    {
        this.scared = true;
    }
    public virtual void UnscareRobot()
    {
        this.scared = false;
    }
    public virtual void EnterSleep()
    {
        this.sleeping = true;
        this.animation.Play("sleep");
    }
    public virtual void ExitSleep()
    {
        this.sleeping = false;
        this.animation.Play("walk");
    }
    public virtual void CheckForZapping(Vector3 cell)
    {
        if (Mathf.Round(this.transform.position.x / 4) == cell.x && Mathf.Round(this.transform.position.y / 7) == cell.y)
        {
            this.RobotExplodes();
        }
    }
    public virtual void CheckForCrushing(Vector3 cell)
    {
        this.CheckForZapping(cell);
    }
    public virtual void MeteorHitRobot(GameObject theMeteor)
    {
        this.RobotExplodes();
    }
    public virtual void RobotExplodes()
    {
        if (!this.exploded)
        {
            this.exploded = true;
            gc.totalRobots--;
            Instantiate(this.robotExplosion, this.transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        this.Touched(collision.gameObject);
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        this.Touched(other.gameObject);
    }
    /// <summary>
    /// A ready magnet holds the robot; a robot that meets the full magnet frees the one it holds.
    /// A ready hammer swings at the robot.
    /// </summary>
    public virtual void Touched(GameObject other)
    {
        magnet theMagnet = (magnet)other.GetComponent("magnet");
        hammer theHammer = (hammer)other.GetComponent("hammer");
        if (theMagnet && other.name == "magnetFull")
        {
            theMagnet.RobotHelperEnters(this.gameObject);
            theMagnet.RobotFreed(this.gameObject);
        }
        else if (theMagnet && this.walking)
        {
            this.walking = false;
            theMagnet.RobotSnagged(this.gameObject);
        }
        else if (theHammer)
        {
            theHammer.SwingHammer();
            this.RobotExplodes();
        }
    }
    public virtual void ExitMagnet()
    {
        this.walking = true;
    }
}
