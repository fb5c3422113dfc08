// The start's scene list and the small helpers every scene builder uses.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
    // Scene names, as the Inspector would set them on ArenaModeManager, RaceModeManager and Transporter.
    public const string ArenaName = "Arena", RaceTrackName = "RaceTrack", MissionSceneName = "Mission";

    /// <summary>Registers every scene the game loads with the stand-in SceneManager.</summary>
    public static void Register()
    {
        SceneManager.Register("Splash", BuildSplash);
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("GamePlay", GamePlay);
        SceneManager.Register(ArenaName, BuildArena);
        SceneManager.Register(RaceTrackName, BuildRaceTrack);
        SceneManager.Register(MissionSceneName, BuildMission);
    }

    /// <summary>A new object under parent (none: a root), at localPosition pos (world when a root).</summary>
    static GameObject Obj(string name, Transform parent = null, Vector3? pos = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (pos.HasValue) go.transform.localPosition = pos.Value;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static readonly Type[] UiTypes = { typeof(Button), typeof(Text), typeof(TextMeshProUGUI), typeof(Slider), typeof(Image) };

    /// <summary>
    /// Fills each public field of c that is still null and holds a GameObject, Button, Text,
    /// TextMeshProUGUI, Slider or Image with a new object named after the field under uiParent
    /// (a Button gets an Image too, as Unity's does). Arrays are left to the caller.
    /// </summary>
    static void Fill(Component c, Transform uiParent)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(c, Obj(f.Name, uiParent));
            }
            else if (Array.IndexOf(UiTypes, f.FieldType) >= 0)
            {
                GameObject go = Obj(f.Name, uiParent);
                if (f.FieldType == typeof(Button)) Add<Image>(go);
                f.SetValue(c, go.AddComponent(f.FieldType));
            }
        }
    }

    /// <summary>A TextMeshProUGUI label named name under parent.</summary>
    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(Obj(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>A plain object with a non-trigger box collider: ground, walls.</summary>
    static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 size, bool trigger = false)
    {
        GameObject go = Obj(name, parent, pos);
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>The first component of type T on any object of the loaded scenes, active or not.</summary>
    static T Find<T>() where T : Component
    {
        foreach (GameObject go in Host.AllObjects())
        {
            T c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    // Blank art: placeholders where the game has sprites, sounds and materials.
    static Sprite Blank() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); }
    static AudioClip Clip() { return new AudioClip("blank"); }
    static Material Mat() { return new Material(); }
}
