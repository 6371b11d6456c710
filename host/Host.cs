// The host's commands: scene, frames, wait, press, hold, release, axis, type, tap, touch,
// untouch, send, show, prefs, quit. It prints the game's print/Debug.Log lines, each scene load
// and what show and prefs ask; nothing else is printed per frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Text commands drive the game here. The constructor calls Engine.Reset, FingerGestures.Clear and
/// Scenes.Register, then routes Engine's log and scene-load callbacks to the same writer the
/// command replies use. Those lines therefore come out in the order they happen.
/// </summary>
public class Host
{
    readonly TextWriter output;
    /// <summary>
    /// Only the quit command sets this. Ended also turns true when Engine.quitRequested is set from
    /// inside the game.
    /// </summary>
    bool quit;

    public Host(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        FingerGestures.Clear();
        Scenes.Register();
        // The hooks are set after Reset and Register, and they write to the same writer as the
        // command replies.
        Engine.log = line => output.WriteLine(line);
        Engine.sceneLoaded = name => output.WriteLine("scene loaded: " + name);
    }

    public bool Ended { get { return quit || Engine.quitRequested; } }

    public void Start(string scene) { Engine.LoadScene(scene); }

    /// <summary>
    /// The loop checks Ended before every frame, so a quit raised mid-run skips the frames left. An
    /// n of zero or less runs none.
    /// </summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n && !Ended; i++) Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale. Malformed text throws, and
    /// Main prints the exception as an "error:" line.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// When Find returns nothing, the first object in Engine.AllObjects with exactly that name is
    /// used. If neither finds one, the ArgumentException reaches Main as an error line.
    /// </summary>
    static GameObject Named(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go) return go;
        foreach (GameObject g in Engine.AllObjects()) if (g.name == name) return g;
        throw new ArgumentException("no object " + name);
    }

    /// <summary>Runs one command line.</summary>
    public void Execute(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        // The line is trimmed and not empty here, so w has at least one word. Runs of spaces count
        // as one separator.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // rest keeps the text after the command word with its inner spaces. For "press left
        // shift", w[0] is "press" and rest is "left shift".
        string rest = line.Length > w[0].Length ? line.Substring(w[0].Length).Trim() : "";
        switch (w[0])
        {
            case "scene": Engine.LoadScene(rest); break;
            // A missing argument makes w[1] throw, and Main reports it as an error line.
            case "frames": Frames(int.Parse(w[1])); break;
            // Seconds become frames by dividing by Time.deltaTime and rounding. With a delta of
            // 0.02, "wait 1.5" runs 75 frames.
            case "wait": Frames((int)Math.Round(Number(w[1]) / Time.deltaTime)); break;
            // press runs one frame itself. hold and release only change the input state until a
            // later frames or wait.
            case "press": Input.Press(Input.Parse(rest)); Frames(1); break;
            case "hold": Input.Hold(Input.Parse(rest)); break;
            case "release": Input.Release(Input.Parse(rest)); break;
            case "axis": Input.SetAxis(w[1], Number(w[2])); break;
            case "type": Type(rest); break;
            case "tap": FingerGestures.Tap(new Vector2(Number(w[1]), Number(w[2]))); break;
            case "touch":
                if (!Engine.Touch(Named(w[1]), Named(w[2]))) output.WriteLine("no contact: " + w[1] + " or " + w[2] + " has no enabled collider");
                break;
            case "untouch": Engine.Untouch(Named(w[1]), Named(w[2])); break;
            case "send": Send(w); break;
            case "show": Show(Named(rest)); break;
            case "prefs":
                // Ordinal key order keeps the listing stable whatever order PlayerPrefs stores its
                // entries in.
                foreach (KeyValuePair<string, object> p in PlayerPrefs.Entries().OrderBy(p => p.Key, StringComparer.Ordinal))
                    output.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                break;
            case "quit": quit = true; break;
            default: output.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Text is appended to the focused UITextField only when that field's object is active in the
    /// hierarchy. Otherwise the text is left in GUI.typed.
    /// </summary>
    void Type(string text)
    {
        UITextField field = UIManager.instance.FocusObject as UITextField;
        if (field && field.gameObject.activeInHierarchy) field.Text = field.Text + text;
        else GUI.typed = text;
    }

    /// <summary>
    /// Fewer than three words makes w[2] throw. Words from index 3 on are rejoined with single
    /// spaces and tried as an int, then a float, then left as a string: "3" sends int 3, "2.5"
    /// sends float 2.5, "a b" sends the string.
    /// </summary>
    void Send(string[] w)
    {
        GameObject go = Named(w[1]);
        if (w.Length < 4) { go.SendMessage(w[2]); return; }
        string a = string.Join(" ", w.Skip(3));
        int i; float f;
        if (int.TryParse(a, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) go.SendMessage(w[2], i);
        else if (float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) go.SendMessage(w[2], f);
        else go.SendMessage(w[2], a);
    }

    /// <summary>
    /// One summary line is printed, then one line for each SpriteText underneath, inactive ones
    /// included and marked, each with its text in quotes.
    /// </summary>
    void Show(GameObject go)
    {
        string scripts = string.Join(", ", go.GetComponents(typeof(MonoBehaviour)).Select(c => c.GetType().Name));
        string collider = go.collider ? ", collider " + (go.collider.enabled ? "on" : "off") : "";
        output.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", scripts " + (scripts == "" ? "none" : scripts) + collider);
        foreach (SpriteText t in go.GetComponentsInChildren<SpriteText>(true))
            output.WriteLine("  " + t.name + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + ": \"" + t.Text + "\"");
    }
}
