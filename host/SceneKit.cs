// Helpers for the scene set-ups: make objects, add scripts, and fill every public reference the
// Inspector would have wired to art with a blank placeholder object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Registers every scene set-up with the engine stand-in.</summary>
    public static void Register()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            object[] a = m.GetCustomAttributes(typeof(SceneAttribute), false);
            if (a.Length > 0) { MethodInfo method = m; Engine.scenes[((SceneAttribute)a[0]).name] = () => method.Invoke(null, null); }
        }
    }

    /// <summary>A blank object: a renderer, an animation and an audio source, as art would have.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<Renderer>();
        g.AddComponent<Animation>();
        g.AddComponent<AudioSource>();
        if (parent) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>An object with a script of type T.</summary>
    public static T Script<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>A text object (EZ GUI SpriteText).</summary>
    public static SpriteText Text(string name, GameObject parent, string text = "")
    {
        SpriteText t = Script<SpriteText>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A prefab template: outside the scene, only instantiated.</summary>
    public static GameObject Prefab(string name, Action<GameObject> build = null)
    {
        return Engine.Prefab(() => { GameObject g = Obj(name); if (build != null) build(g); return g; });
    }

    /// <summary>Adds a box collider (a trigger if asked).</summary>
    public static GameObject Solid(GameObject g, bool trigger = false, float w = 1, float h = 1)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.isTrigger = trigger;
        c.size = new Vector3(w, h, 1);
        return g;
    }

    static readonly HashSet<Type> engineTypes = new HashSet<Type>();

    /// <summary>
    /// Fills each public reference of the script that is still empty: a GameObject or an engine or
    /// plug-in component gets a blank child object named after the field, a clip or material a
    /// blank asset. Project scripts are left alone: a set-up wires those itself.
    /// </summary>
    public static T Blanks<T>(T script) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.IsInitOnly || f.GetValue(script) as UnityEngine.Object) continue;
            Type t = f.FieldType;
            object v = null;
            if (t == typeof(GameObject)) v = Obj(f.Name, script.gameObject);
            else if (t == typeof(Transform)) v = Obj(f.Name, script.gameObject).transform;
            else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly)
            {
                GameObject b = Obj(f.Name, script.gameObject);
                v = b.GetComponent(t) ?? b.AddComponent(t);
            }
            else if (t == typeof(AudioClip)) v = new AudioClip { name = f.Name };
            else if (t == typeof(Material)) v = new Material { name = f.Name };
            else if (t == typeof(Texture) || t == typeof(Texture2D)) v = new Texture2D { name = f.Name };
            if (v != null) f.SetValue(script, v);
        }
        return script;
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
    public readonly string name;
    public SceneAttribute(string name) { this.name = name; }
}
