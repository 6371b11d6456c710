// Scene "mainMenu": the title menu, its options and credits, the quit prompt, the title-screen
// player, the bouncing logo, the music and the camera.
using UnityEngine;

public static partial class Scenes
{
    [Scene("mainMenu")]
    public static void MainMenu()
    {
        GameObject cam = Obj("Main Camera", null, 0, 0, -10);
        Camera camera = cam.AddComponent<Camera>();
        GameObject musicObject = Obj("music");
        // Obj always adds an AudioSource, so audio is present here to set looping on.
        musicObject.audio.loop = true;

        mainMenu menu = Script<mainMenu>("mainMenu");
        menu.cameraObject = cam;
        menu.theCamera = camera;
        // The same music object fills both fields, and the options menu below gets it too, so a
        // change made from either menu acts on one source.
        menu.music = musicObject;
        menu.musicObject = musicObject;
        menu.playButton = Obj("playButton", null, 0, 1);
        menu.optionsButton = Obj("optionsButton", null, 0, -1);
        // The title player sits at (3, 0), and its shadow is a child that follows it.
        menu.player = Script<titlePlayer>("player", null, 3, 0).gameObject;
        menu.playerShadow = Obj("playerShadow", menu.player);
        logo bouncing = Script<logo>("logo", null, 0, 20);
        bouncing.initialDirection = 1;
        menu.logo = bouncing.gameObject;

        optionsMenu options = Script<optionsMenu>("optionsMenu");
        options.musicObject = musicObject;
        options.mainMenu = menu.gameObject;
        options.musicOnOffObject = Obj("musicOnOff", options.gameObject);
        options.musicOnOffText = Text("musicOnOffText", options.musicOnOffObject, "MUSIC ON");
        options.musicText = Text("musicText", options.gameObject, "MUSIC");
        options.creditsObject = Obj("credits", options.gameObject);
        creditsMenu credits = Script<creditsMenu>("creditsMenu");
        credits.optionsMenu = options.gameObject;
        options.creditsMenu = credits.gameObject;
        menu.optionsMenu = options.gameObject;

        // A single quit prompt serves both the main menu and the options menu.
        quitMenu quitScript = Script<quitMenu>("quitMenu");
        GameObject quit = quitScript.gameObject;
        menu.quitMenu = quit;
        options.quitMenu = quit;

        // The four Blanks calls come after the explicit wiring, so they fill only references still
        // empty.
        Blanks(menu);
        Blanks(options);
        Blanks(quitScript);
        Blanks(credits);
        options.gameObject.SetActiveRecursively(false);
        // creditsMenu is a top-level object rather than a child of the options menu, so it needs
        // its own call to start hidden.
        options.creditsMenu.SetActiveRecursively(false);
        quit.SetActiveRecursively(false);
    }
}
