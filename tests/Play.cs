using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one global world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new run of the game, built by the example's World, with its own PlayerPrefs file.
public abstract class Play : IDisposable
{
    /// <summary>
    /// A new file for each test, so no run reads another test's saves.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play() => World.Start(prefs);
    public void Dispose() => File.Delete(prefs);
    /// <summary>
    /// It keeps the same file, so a later run sees what this run saved.
    /// </summary>
    protected void Restart() => World.Start(prefs);

    protected static void Run(float seconds)
    {
        // Rounding to the nearest whole number of frames keeps float error in seconds / Step from
        // dropping the last frame.
        for (int i = 0; i < (int)(seconds / World.Step + 0.5f); i++) Engine.Frame(World.Step);
    }

    // The key pressed for one frame, then the game runs for the rest of the time.
    protected static void Tap(KeyCode key, float seconds)
    {
        Engine.Press(key);
        Engine.Frame(World.Step);
        Engine.Release(key);
        // Together with the frame above, the total comes to the given time.
        Run(seconds - World.Step);
    }

    // Presses each key for one frame, then lets the game run for a second.
    protected static void Keys(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) Tap(key, 1f);
    }

    protected static void Until(Func<bool> done)
    {
        // After 3000 frames the assert fails instead of the test hanging.
        for (int i = 0; i < 3000 && !done(); i++) Engine.Frame(World.Step);
        Assert.True(done());
    }

    protected const KeyCode Up = KeyCode.UpArrow, Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow,
        Right = KeyCode.RightArrow, Space = KeyCode.Space, Tab = KeyCode.Tab, Escape = KeyCode.Escape;

    protected static GameObject Gc => GameObject.Find("Game Control");
    protected static GameControl Control => Gc.GetComponent<GameControl>();
    protected static HeroesStats Stats => Gc.GetComponent<HeroesStats>();
    protected static HeroesSkills Skills => Gc.GetComponent<HeroesSkills>();
    protected static System.Collections.Generic.List<GameObject> Inventory => Gc.GetComponent<GameInventory>().inventoryList;
    protected static GameObject Hero => Control.playerObj;
    protected static string Sprite => Hero.GetComponent<SpriteRenderer>().sprite.name;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Null while nothing plays, whatever clip is set.
    /// </summary>
    protected static string Music => Gc.GetComponent<AudioSource>().isPlaying ? Gc.GetComponent<AudioSource>().clip.name : null;
    protected static Vector3 At(float x, float y) => new Vector3(x, y, 0);
    protected static Transform Tomek => GameObject.Find("Tomek").transform;

    // Space on the title's new game.
    protected static void NewGame() => Keys(Space);

    protected static void OpenMenuEntry(int downs)
    {
        Keys(Escape);
        for (int i = 0; i < downs; i++) Keys(Down);
        Keys(Space);
    }
}
