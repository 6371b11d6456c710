// Scene "intro": the three panels (scene01 the mothership and alien fighters over the earth,
// scene02 the camera dolly to the mothership, scene03 the robots, crates and captions), the
// camera, the music and the loading text.
using UnityEngine;

public static partial class Scenes
{
    [Scene("intro")]
    public static void Intro()
    {
        GameObject cam = Obj("Main Camera");
        cam.AddComponent<Camera>();
        introInput input = Script<introInput>("introInput");
        // One camera object serves as introInput's masterCamera and, below, as scene02's dolly.
        input.masterCamera = cam;
        input.loadingText = Obj("loadingText");
        input.loadingPercentText = Text("loadingPercentText", input.loadingText);

        scene01 s1 = Script<scene01>("scene01");
        s1.introInputScript = input;
        // Every alien fighter built from this template gets a spaceship script whose beam is a
        // child object named "beam".
        s1.alienFighter = Prefab("alienFighter", g => g.AddComponent<spaceship>().beam = Obj("beam", g));

        scene02 s2 = Script<scene02>("scene02");
        s2.introInputScript = input;
        s2.cameraDolly = cam;
        // The chained assignment hands the same scene02 object to both scene01 and introInput.
        s1.scene02 = input.scene02 = s2.gameObject;

        scene03 s3 = Script<scene03>("scene03");
        s3.introInputScript = input;
        s3.robot1 = Script<robotIntro>("robot1", s3.gameObject, -20, 1.5f, 2.5f).gameObject;
        s3.crate1Group = Obj("crate1Group", s3.robot1);
        s3.crate1 = Obj("crate1", s3.crate1Group);
        s3.robot2 = Script<robotIntro>("robot2", s3.gameObject, 20, 9.5f, 2.5f).gameObject;
        s3.crate2Group = Obj("crate2Group", s3.robot2);
        s3.crate2 = Obj("crate2", s3.crate2Group);
        s3.theText = Text("caption", s3.gameObject);
        s2.scene03 = input.scene03 = s3.gameObject;
        input.scene01 = s1.gameObject;

        // Blanks comes after the explicit wiring, so it fills only references still empty. The two
        // robotIntro scripts need their own calls because Blanks touches only the script it is
        // given.
        Blanks(input); Blanks(s1); Blanks(s2); Blanks(s3);
        Blanks(s3.robot1.GetComponent<robotIntro>()); Blanks(s3.robot2.GetComponent<robotIntro>());
        // Only scene01 starts active. scene02, scene03 and the loading text start hidden.
        s2.gameObject.SetActiveRecursively(false);
        s3.gameObject.SetActiveRecursively(false);
        input.loadingText.SetActiveRecursively(false);
    }
}
