// The host's part, done here in place of the engine's scenes: builds the objects that each level
// would hold, wires their fields as the editor would, and runs frames on the stand-in engine with
// the keys typed on standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The static fields persist across Play calls. Play resets the engine and output, and BuildPlayer
/// replaces textBox.
/// </summary>
public static class Game
{
    /// <summary>
    /// A command's seconds become frames as seconds / FrameLength. For example, "right 2.2" is 110
    /// frames.
    /// </summary>
    public const float FrameLength = 0.02f;

    static TextWriter output;

    /// <summary>
    /// Set by BuildPlayer. Frames compares drawn text with its storedText, and the level builders
    /// hand its gameObject to NPC scripts.
    /// </summary>
    static Text textBox;

    /// <summary>
    /// The last full line printed, so a line redrawn every frame is printed only once.
    /// </summary>
    static string lineShown;

    public static void Main()
    {
        Play(Console.In, Console.Out);
    }

    /// <summary>
    /// Reads commands until the input ends or the game quits: "KEY" taps a key, "KEY SECONDS" holds
    /// it, "wait SECONDS" holds none. Prints each level loaded, each line of the text box once it is
    /// typed, and after each command where each object that moved now stands.
    /// </summary>
    public static void Play(TextReader input, TextWriter writer)
    {
        // Set first, because the level builders write to output from inside Frames.
        output = writer;
        // Clears the scene, level builders, pending load and quit flag, so each Play starts from
        // nothing.
        Engine.Reset();
        Application.RegisterLevel(0, StartScreen);
        Application.RegisterLevel(1, Inside);
        Application.RegisterLevel(2, Outside);
        Application.RegisterLevel(3, End);
        // LoadLevel only marks the level as pending. Frames(1) runs the builder at the end of the
        // frame, printing "level 0" before any command.
        Application.LoadLevel(0);
        Frames(1);
        string line;
        // Quitting is checked before reading, so no line after the command that quit is read.
        while (!Application.isQuitting && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Snapshot of every object's position. Objects built during the command, such as those
            // of a newly loaded level, are not in it and are not reported.
            var before = Engine.objects.ToDictionary(o => o, o => o.transform.position);
            // Without a second word this is one frame. For example, "down 0.3" gives 0.3 / 0.02 =
            // 15 frames. The invariant culture reads "0.5" the same under any locale.
            int count = words.Length > 1 ? (int) Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength) : 1;
            if (words[0] == "wait")
            {
                Frames(count);
            }
            else
            {
                // The key is held for count frames, then one frame with no key counts as its
                // release. Without it, "space;space" would be one long press, since a key is
                // pressed only when the frame before lacked it.
                Frames(count, words[0]);
                Frames(1);
            }
            // Destroyed objects compare equal to null and are skipped. Only x and z are compared,
            // so a change in y alone is not printed.
            foreach (var moved in before.Where(o => o.Key != null && (o.Key.transform.position.x != o.Value.x || o.Key.transform.position.z != o.Value.z)))
            {
                var position = moved.Key.transform.position;
                // Up to three decimals, so x 2.8 prints as "Player 2.8 0".
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###} {2:0.###}", moved.Key.name, position.x, position.z));
            }
        }
        if (Application.isQuitting)
        {
            output.WriteLine("quit");
        }
    }

    static void Frames(int count, params string[] keys)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            Engine.Frame(FrameLength, keys);
            // Null when no box was drawn in the frame, otherwise the text of the last box drawn.
            var box = GUI.drawn.Select(b => b.text).LastOrDefault();
            // The text is printed only when it equals the whole stored line and was not the last
            // printed, so partly typed text never appears.
            if (box != null && box == textBox.storedText && box != lineShown)
            {
                output.WriteLine(box);
            }
            // A frame with no box clears lineShown, so the same line said again after the box
            // closes is printed again. Partly typed text leaves lineShown unchanged.
            lineShown = box == null || box == textBox.storedText ? box : lineShown;
        }
    }

    static void StartScreen()
    {
        output.WriteLine("level 0");
        Place("Global", 0, 0, "Global").AddComponent<global>();
    }

    static void Inside()
    {
        output.WriteLine("level 1");
        var player = BuildPlayer(3, 0);
        Solid(Place("Wall", 0, 0));
        // BuildPlayer has already run in this builder, so textBox is this level's text box.
        Npc("upstairsBunny", 3, 2).AddComponent<upstairsBunny>().textBox = textBox.gameObject;
        Npc("NPCTalking", 6, 2).AddComponent<NPCTalking>().textBox = textBox.gameObject;
        Npc("NPCadvanced", 3, -7).AddComponent<NPCadvanced>().textBox = textBox.gameObject;
        // Right of NPCadvanced, which starts at (3, -7).
        Solid(Place("Wall", 4, -7));
        var point = Place("PlayerPoint", 3, -1);
        // The parent setter keeps the world position, so the point stays one cell below the player
        // and follows it from then on.
        point.transform.parent = player.transform;
        var key = Solid(Place("Key", 8, -1, "Key")).AddComponent<Key>();
        key.playerGO = player;
        key.playerPoint = point.transform;
        Trigger(Place("Stairs", 14, 0)).AddComponent<Stairs>();
    }

    static void Outside()
    {
        output.WriteLine("level 2");
        var player = BuildPlayer(4, 0);
        Solid(Place("Wall", 4, -1));
        var door = Solid(Place("Door", 0, 0));
        door.AddComponent<Door>();
        // Given the door, which starts solid, so the player cannot pass it.
        var opener = Npc("e", 0, 1).AddComponent<e>();
        opener.textBox = textBox.gameObject;
        opener.door = door;
        var josiahGO = Solid(Place("josiah", 26.9119f, 0));
        josiahGO.AddComponent<josiah>();
        // josiah, laura and the shovel are built before Daniel is wired, because Daniel's fields
        // point at them.
        var lauraGO = Npc("laura", 25.30851f, 0);
        var shovelGO = Npc("Shovel", 21, -1);
        var danielGO = Npc("Daniel", 18, 1);
        var daniel = danielGO.AddComponent<Daniel>();
        daniel.textBox = textBox.gameObject;
        daniel.shovel = shovelGO;
        daniel.josiah = josiahGO;
        daniel.laura = lauraGO;
        var shovel = shovelGO.AddComponent<Shovel>();
        shovel.textBox = textBox.gameObject;
        shovel.playerGO = player;
        shovel.danielGO = danielGO;
        var lauraScript = lauraGO.AddComponent<laura>();
        lauraScript.textBox = textBox.gameObject;
        lauraScript.shovel = shovelGO;
        var trigger = Trigger(Place("trigger1", 12, 0)).AddComponent<trigger1>();
        trigger.daniel = danielGO;
        trigger.josiah = josiahGO;
    }

    static void End()
    {
        output.WriteLine("level 3");
        Place("endcard", 30, 0).AddComponent<endcard>();
    }

    /// <summary>The player, its trigger reaching the next cells, the text box and the camera.</summary>
    static GameObject BuildPlayer(float x, float z)
    {
        var player = Solid(Place("Player", x, z, "Player"));
        player.AddComponent<Rigidbody>();
        player.AddComponent<Player>();
        var trigger = Trigger(Place("PlayerTrigger", x, z));
        // 3x1x3 around the player: a neighbour at x + 1 spans x + 0.5 to x + 1.5 and overlaps the
        // trigger's x - 1.5 to x + 1.5. A collider two cells away only touches it, which does not
        // count, so only the eight neighbouring cells are reached.
        trigger.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
        var playerTrigger = trigger.AddComponent<PlayerTrigger>();
        playerTrigger.playerGO = player;
        playerTrigger.playerTransform = player.transform;
        // Each level with a player gets a new text box, which the static field then points to.
        textBox = Place("TextBox", 0, 0).AddComponent<Text>();
        textBox.playerGO = player;
        textBox.playerTriggerGO = trigger;
        textBox.guiSkin = new GUISkin();
        // The camera stands at the player's x and at z -10.
        Place("Camera", x, -10).AddComponent<TheCamera>().playerTransform = player.transform;
        return player;
    }

    /// <summary>
    /// Objects are placed on the x-z grid with y 0.
    /// </summary>
    static GameObject Place(string name, float x, float z, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, 0, z);
        return gameObject;
    }

    static GameObject Npc(string name, float x, float z)
    {
        return Solid(Place(name, x, z, "NPC"));
    }

    /// <summary>
    /// A default 1x1x1 box that is not a trigger, so SweepTest and Raycast count it as solid.
    /// </summary>
    static GameObject Solid(GameObject gameObject)
    {
        gameObject.AddComponent<BoxCollider>();
        return gameObject;
    }

    /// <summary>
    /// Trigger colliders never block movement, but they get OnTriggerEnter and OnTriggerExit when
    /// they start or stop overlapping other colliders.
    /// </summary>
    static GameObject Trigger(GameObject gameObject)
    {
        gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return gameObject;
    }
}
