/*
 * Runs the game from a console. It starts the example ad server and hands it to Scenes, so the ad
 * routes and scene builders exist before any scene loads. Main then loads the first scene and
 * turns each typed line into an action. Run dispatches on a line's first word. Every action except
 * `wait` is followed by EngineHost.Run(0); `wait` passes its own seconds instead. Find and Hit
 * locate objects and fake a trigger contact, and Show prints the active hierarchy with what each
 * object shows.
 */
using System;
using System.Globalization;
using System.Linq;
using PathologicalGames;
using Torronor;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: opens the loading scene (or the scene named first on the command line, after saving
/// the WORLD and LEVEL that follow it as a click on the map does) and reads typed commands until
/// `quit` or the end of input. Everything the game logs, plays or opens is
/// printed as it happens.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var server = new AdServer();
        server.Start();
        Scenes.ServeAds(server);
        Scenes.Register(server);
        // The world and level are stored only when both follow the scene name. For example, `Game
        // 2 5` saves world 2, level 5 before the Game scene loads.
        if (args.Length > 2) GameSharedPref.SetCurrentLevel(int.Parse(args[1]), int.Parse(args[2]));
        EngineHost.LoadScene(args.Length > 0 ? args[0] : Scenes.Loading);
        EngineHost.Run(0);
        Console.WriteLine("Commands: send OBJECT METHOD [ARG] | hit OBJECT TAG | key escape | wait SECONDS | show | quit");
        string line;
        // The null test ends the loop at end of input. QuitRequested lets the game itself stop the
        // loop.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Removing empty entries keeps runs of spaces from making empty words. A blank line
            // gives zero words and is skipped.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // A missing word, an unknown object or a bad number throws here. The error is printed
            // and the next line is read.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }
        server.Stop();
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "send":
                // Only one argument word is passed on. A command without one sends null.
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                EngineHost.Run(0);
                break;
            case "hit":
                Hit(Find(words[1]), words[2]);
                EngineHost.Run(0);
                break;
            case "key":
                // Names other than `escape` are matched to KeyCode ignoring case, so `space` gives
                // KeyCode.Space.
                EngineHost.PressKey(words[1] == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Run(0);
                break;
            case "wait":
                // Parsing with the invariant culture makes `0.5` mean half a second under any
                // locale.
                EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.WriteLine("Scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
                // Only parentless transforms start a walk; Show reaches the rest through their
                // children.
                foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 0);
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    private static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        // GameObject.Find sees only active objects, so an inactive popup cannot be named here.
        if (found == null) throw new ArgumentException("No active object named " + name);
        return found;
    }

    /// <summary>
    /// The physics reports a trigger on the object from a collider with the tag: the pool's prefab
    /// with that tag when there is one (the player's bullet), else a collider made for the hit.
    /// </summary>
    public static void Hit(GameObject target, string tag)
    {
        // The first pooled prefab with a matching tag wins, searched across every SpawnPool. For
        // `BulletPlayer` this is the kame bullet that Scenes tags that way.
        Transform prefab = Object.FindObjectsOfType<SpawnPool>().SelectMany(p => p.prefabs).FirstOrDefault(p => p.CompareTag(tag));
        GameObject collider = prefab != null ? PoolUtils.Spawn(prefab, target.transform.position, Quaternion.identity).gameObject : new GameObject(tag) { tag = tag };
        // OnTriggerEnter2D needs a Collider2D. A prefab or made object without one gets a
        // BoxCollider2D.
        if (collider.GetComponent<Collider2D>() == null) collider.AddComponent<BoxCollider2D>();
        target.SendMessage("OnTriggerEnter2D", collider.GetComponent<Collider2D>());
        // Only the made object is destroyed. A spawned pool bullet is left to the target's
        // handler, which may despawn it.
        if (prefab == null) Object.Destroy(collider);
    }

    private static void Show(Transform t, int depth)
    {
        var label = t.GetComponent<UILabel>();
        var sprite = t.GetComponent<UISprite>();
        var sprite2d = t.GetComponent<tk2dSprite>();
        var text = t.GetComponent<tk2dTextMesh>();
        var texture = t.GetComponent<UITexture>();
        var widget = t.GetComponent<UIWidget>();
        var clipped = t.GetComponent<tk2dClippedSprite>();
        Quaternion r = t.localRotation;
        // Only the z part of the local rotation is read. A turn of θ about z has z = sin(θ/2) and
        // w = cos(θ/2), so 2·atan2(z, w) gives θ. Adding 360 and taking the remainder maps it into
        // 0 to 360, and the last remainder turns a value rounded up to 360.0 into 0. Example: a
        // turn of −90° gives atan2(−0.7071, 0.7071) = −45°, so −90, plus 360 gives 270.
        double z = Math.Round((2 * Math.Atan2(r.z, r.w) * 180 / Math.PI + 360) % 360, 1) % 360;
        // Each extra part is printed only when its component exists and has something to show.
        // Rotation appears only when it is non-zero, and alpha only when it is below 1.
        Console.WriteLine(new string(' ', depth * 2) + t.name + " " + t.position
            + (z != 0 ? " rotation=" + z.ToString(CultureInfo.InvariantCulture) : "")
            + (label != null ? " label=\"" + label.text + "\"" : "")
            + (text != null ? " text=\"" + text.text + "\"" : "")
            + (sprite != null && sprite.spriteName != null ? " sprite=" + sprite.spriteName : "")
            + (sprite2d != null && sprite2d.spriteName != null ? " sprite=" + sprite2d.spriteName : "")
            + (texture != null && texture.mainTexture != null ? " texture=" + texture.mainTexture.name : "")
            + (widget != null && widget.color.a < 1 ? " alpha=" + widget.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "")
            + (clipped != null ? string.Format(CultureInfo.InvariantCulture, " clip=({0}, {1}, {2}, {3})", clipped.ClipRect.x, clipped.ClipRect.y, clipped.ClipRect.width, clipped.ClipRect.height) : ""));
        // An inactive child is skipped together with everything under it.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Show(child, depth + 1);
    }
}
