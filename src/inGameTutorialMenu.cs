/*
 * Shows a step-by-step tutorial overlay for level 1: on each fixed step, FixedUpdate checks
 * messageStatus, shows that step's text and markers once, and moves on when the player or gc
 * reaches the step's condition. SetLevel starts the tutorial and grows the text and menu into
 * view; until it is called, level stays 0 and nothing happens. FindPlayer fills playerScript in
 * the background, and KillMenu ends the tutorial by destroying this object after the closing
 * tween.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class inGameTutorialMenu : MonoBehaviour {
	public gc gc;
	public int messageStatus;
	public int messageDisplayed;
	public int level;
	public GameObject playerObject;
	public playerController playerScript;
	public SpriteText tutorialText;
	public GameObject tutorialTextObject;
	public GameObject tutorialMenu;
	public GameObject directionController;
	public  GameObject flarePrefab;
	public  GameObject flare;
	public GameObject arrowPrefab;
	public GameObject arrow;

	// Use this for initialization
	public virtual void Awake () {
		level=0;
		messageStatus=1;
		messageDisplayed=0;
		// The player may not exist yet on Awake, so the lookup is polled once per frame in a
		// coroutine.
		StartCoroutine(FindPlayer());
	}
	
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	public virtual void FixedUpdate () {
		switch(level){
		case 0:
		
		break;
		case 1:
			switch(messageStatus){
			case 1:
				// messageDisplayed records the step whose setup has already run, so text and
				// spawned objects are set up once although FixedUpdate keeps calling this case.
				if(messageDisplayed!=1){
					messageDisplayed=1;
					tutorialText.Text="To move: use the analog stick or the D-pad.";
					flare=(GameObject)Instantiate(flarePrefab,new Vector3(0,0,0),Quaternion.identity);
					flare.transform.localPosition= new Vector3(0,0,0);
				}
				if(playerController.playerStatus==1)messageStatus=2;
			break;
			
			case 2:
				if(messageDisplayed!=2){
					messageDisplayed=2;
					tutorialText.Text="Move to the pod.";
					// The flare from step 1 is removed when step 2 begins, just as step 3 removes
					// this arrow.
					Destroy(flare);
					arrow=(GameObject)Instantiate(arrowPrefab,new Vector3(0,0,0),Quaternion.identity);
					arrow.transform.position=new Vector3(64,33,-4);
					arrow.transform.localScale=new Vector3(0.75f,0.75f,0.75f);
					arrow.SendMessage("Setup",-1);
				}
				if(playerScript.crateAvailable)messageStatus=3;
			break;
			case 3:
				if(messageDisplayed!=3){
					messageDisplayed=3;
					tutorialText.Text="Press the A button to pick up the pod when it's lit up.";
					Destroy(arrow);
				}
				if(playerScript.crateOwned)messageStatus=4;
			break;
			case 4:
				if(messageDisplayed!=4){
					messageDisplayed=4;
					tutorialText.Text="Move to the pod holder.";
					arrow=(GameObject)Instantiate(arrowPrefab,new Vector3(0,0,0),Quaternion.identity);
					arrow.transform.position=new Vector3(44,35,-2);
					arrow.transform.localScale=new Vector3(0.75f,0.75f,0.75f);
					arrow.SendMessage("Setup",-1);
				}
				if(playerController.crateCageObject)messageStatus=5;
			break;
			case 5:
				if(messageDisplayed!=5){
					messageDisplayed=5;
					tutorialText.Text="Press the A button to place the pod.";
				}
				if(gc.cratesLocked==1)messageStatus=6;
			break;
			
			
			case 6:
				if(messageDisplayed!=6){
					messageDisplayed=6;
					iTween.ScaleTo(tutorialTextObject,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.4f,"islocal",true,"easetype","easeinback"));
					// Only this second tween names KillMenu, so the object is destroyed once, 0.4
					// s after both shrink to zero.
					iTween.ScaleTo(tutorialMenu,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.4f,"islocal",true,"easetype","easeinback","oncompletetarget",this.gameObject,"oncomplete","KillMenu"));
					Destroy(arrow);
				}
			break;
			
			case 7:
					iTween.ScaleTo(tutorialTextObject,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.4f,"islocal",true,"easetype","easeinback"));
					iTween.ScaleTo(tutorialMenu,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.4f,"islocal",true,"easetype","easeinback","oncompletetarget",this.gameObject,"oncomplete","KillMenu"));
					Destroy(arrow);
			break;
			}
		break;
		}
	}
	
	
	public virtual void SetLevel(int theLevel){
		level=theLevel;
		// ScaleFrom starts both objects at zero and grows them to their current scale over 0.6 s
		// after a 1 s delay.
		iTween.ScaleFrom(tutorialTextObject,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.6f,"islocal",true,"easetype","easeoutback","delay",1));
		iTween.ScaleFrom(tutorialMenu,iTween.Hash("scale",new Vector3(0f,0f,0f),"time",0.6f,"islocal",true,"easetype","easeoutback","delay",1));
	}
	
	public virtual void UpdateText(){
	}
	
	public virtual System.Collections.IEnumerator FindPlayer(){
		while (playerObject == null) {
			playerObject=GameObject.Find("player");
			yield return null;
		}
		// Reached only after the loop has found an object named player.
		playerScript=(playerController)playerObject.GetComponent("playerController");
	}
	
	public virtual void KillMenu(){
		 Destroy(this.gameObject);
	}
}
