// Scene "outro": the mothership (scene1) with the player and the tube, the celebration (scene2),
// the four menus, the music, the cheers, the loading text and the ship's flight path "shipPath".
using UnityEngine;

public static partial class Scenes
{
    [Scene("outro")]
    public static void Outro()
    {
        GameObject cam = Obj("Main Camera");
        cam.AddComponent<Camera>();
        outro o = Script<outro>("outro");
        o.cameraObject = cam;
        o.scene1 = Obj("scene1");
        o.mothership = Obj("mothership", o.scene1);
        o.player = Obj("player", o.scene1, -0.3f, 0, 0);
        o.tube = Obj("tube", o.scene1, -0.198f, 2, 0);
        o.scene2 = Obj("scene2");
        o.sky = Obj("sky", o.scene2);
        o.musicObject = Obj("music");
        o.loadingObject = Obj("loading");
        o.loadingText = Text("loadingText", o.loadingObject);

        iTweenPath path = Obj("shipPath").AddComponent<iTweenPath>();
        path.pathName = "shipPath";
        path.nodes = new Vector3[] { new Vector3(-7.61f, 1.01f, 5.85f), new Vector3(-20, 10, 40), new Vector3(-60, 30, 200) };

        Blanks(o);
        o.musicObject.active = false;
        o.loadingObject.SetActiveRecursively(false);
    }
}
