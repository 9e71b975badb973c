/*
 * Drives the game from standard input: a known word presses its key for one frame and lets the
 * game run about a second, while an empty line only waits. Screen snapshots every object at each
 * print and writes only what differs from the previous snapshot. That includes the hero sprites
 * that Run gathers frame by frame and then hands to Print.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The start: does the engine's part. It builds the levels (World), then reads one key a line on standard
// input, presses it for one frame, runs the game for a second and prints what changed on the screen.
public static class Program
{
    /// <summary>
    /// Words a line may hold, after lower-casing; the same keys make up the help text printed for
    /// any other word.
    /// </summary>
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
        ["space"] = KeyCode.Space, ["tab"] = KeyCode.Tab, ["escape"] = KeyCode.Escape,
    };

    public static void Main()
    {
        World.Start("playerprefs.txt");
        Screen screen = new Screen();
        // The cached values start null, so this first print reports the level, hero and camera,
        // plus text and images of every shown object.
        screen.Print(new List<string>());
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            string word = line.Trim().ToLowerInvariant();
            if (word.Length > 0 && !Keys.ContainsKey(word))
            {
                Console.WriteLine("keys: " + string.Join(", ", Keys.Keys) + "; an empty line waits a second");
                continue;
            }
            Console.WriteLine("> " + (word.Length > 0 ? word : "(wait)"));
            screen.Run(1f, word.Length > 0 ? Keys[word] : (KeyCode?)null);
        }
        // At end of input the game is asked to quit and given one frame to react before the last
        // print, which ends with "quit" if it has.
        if (!Engine.HasQuit)
        {
            Application.Quit();
            Engine.Frame(World.Step);
            screen.Print(new List<string>());
        }
    }
}

// What the screen shows, kept from one print to the next so that only the changes are printed.
class Screen
{
    class State { public bool shown; public string text, image, music; public Vector3 position; }

    readonly Dictionary<GameObject, State> last = new Dictionary<GameObject, State>();
    string level, hero, heroSprite, camera;

    public void Run(float seconds, KeyCode? key)
    {
        if (key != null) Engine.Press(key.Value);
        List<string> sprites = new List<string>();
        // The frame count is the duration over the step, rounded to nearest: with a step of 0.02,
        // one second gives (int)(50 + 0.5) = 50 frames, and a quotient of 49.999 still gives 50.
        for (int i = 0; i < (int)(seconds / World.Step + 0.5f) && !Engine.HasQuit; i++)
        {
            Engine.Frame(World.Step);
            // Releasing right after the first frame means the key is down during that frame only.
            if (key != null) Engine.Release(key.Value);
            GameObject player = Player();
            string sprite = player?.GetComponent<SpriteRenderer>().sprite?.name;
            // Only changes are recorded: with the hero last seen as a, frames showing a, b, b, a
            // give [b, a].
            if (sprite != null && sprite != heroSprite) sprites.Add(heroSprite = sprite);
        }
        Print(sprites);
    }

    static GameObject Player()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        return players.Length > 0 ? players[players.Length - 1] : null;
    }

    public void Print(List<string> heroSprites)
    {
        bool newLevel = Application.loadedLevelName != level;
        if (newLevel) Console.WriteLine("level: " + (level = Application.loadedLevelName));
        GameObject player = Player();
        string heroNow = player == null ? null : player.transform.position.ToString();
        // The hero line also appears when Run gathered sprite changes, even if the position string
        // is unchanged.
        if (player != null && (heroNow != hero || heroSprites.Count > 0))
            Console.WriteLine("hero: " + heroNow + " " + string.Join(", ", heroSprites));
        hero = heroNow;
        GameObject cam = GameObject.Find("Main Camera");
        string camNow = cam == null ? null : cam.transform.position.ToString();
        if (camNow != null && camNow != camera) Console.WriteLine("camera: " + camNow);
        camera = camNow;

        Dictionary<GameObject, State> now = new Dictionary<GameObject, State>();
        foreach (GameObject go in Engine.Objects)
        {
            State s = new State { shown = go.activeInHierarchy, position = go.transform.position };
            s.text = go.GetComponent<Text>()?.text;
            s.image = go.GetComponent<Image>()?.sprite?.name;
            AudioSource audio = go.GetComponent<AudioSource>();
            s.music = audio != null && audio.isPlaying ? audio.clip.name : null;
            now[go] = s;
            last.TryGetValue(go, out State before);
            GameObject parent = go.transform.parent?.gameObject;
            // A child whose state flipped because its parent was toggled is not reported, except a
            // plain child (no text, no image) that becomes shown.
            bool parentChanged = parent != null && last.TryGetValue(parent, out State p) && p.shown != parent.activeInHierarchy;
            bool plain = s.text == null && s.image == null;
            if (before != null && before.shown != s.shown && (!parentChanged || (s.shown && plain)))
                Console.WriteLine((s.shown ? "shown: " : "hidden: ") + go.name);
            bool appeared = s.shown && (before == null || !before.shown);
            if (s.shown && !string.IsNullOrEmpty(s.text) && (appeared || s.text != before.text))
                Console.WriteLine(go.name + ": " + s.text.Replace("\n", " | "));
            if (s.shown && s.image != null && (appeared || s.image != before.image))
                Console.WriteLine(go.name + ": [" + s.image + "]");
            // Checked for every object, new ones included: a missing snapshot counts as silence,
            // so an object that first appears already playing prints its music.
            if (s.music != (before?.music))
                Console.WriteLine(s.music != null ? "music: " + s.music + " (" + go.name + ")" : "music stops (" + go.name + ")");
            if (before != null && go.GetComponent<PNJMoving>() != null && s.position != before.position)
                Console.WriteLine(go.name + ": " + s.position);
        }
        // Removals are skipped on a level change, so the whole old scene is not listed, and
        // Player-tagged objects are never listed as removed.
        if (!newLevel)
            foreach (GameObject gone in last.Keys)
                if (!now.ContainsKey(gone) && gone.tag != "Player") Console.WriteLine("removed: " + gone.name);
        last.Clear();
        foreach (KeyValuePair<GameObject, State> kv in now) last[kv.Key] = kv.Value;
        if (Engine.HasQuit) Console.WriteLine("quit");
    }
}
