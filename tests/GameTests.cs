/*
 * Each test plays the example from a fresh engine through Game.Play, with ';' turned into line
 * breaks, and checks the printed lines. Play returns with the last level's objects still in
 * Engine.objects, so tests then read that scene through Find, At and Box. Some tests also send
 * messages, run Engine.Frame or drive a script method by hand. Each test can call Play more than
 * once, because Play resets the engine every time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's levels with keys, as a user does, and reads what it prints.</summary>
public class GameTests
{
    /// <summary>
    /// Taps space on the start screen, walks right for 110 frames and waits, which ends in level 2,
    /// as the stairs test checks. The trailing ';' lets a test append its own commands directly.
    /// </summary>
    const string Outside = "space;right 2.2;wait 0.5;";

    static string[] Play(string commands)
    {
        var output = new StringWriter();
        Game.Play(new StringReader(commands.Replace(';', '\n')), output);
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Keeps only lines that upper-casing leaves unchanged, which are the spoken lines. It drops
    /// "level N", "quit" and position reports such as "Player 2 0". "..." is kept, while "No no" is
    /// dropped.
    /// </summary>
    static string[] Said(string[] lines)
    {
        return lines.Where(l => l == l.ToUpperInvariant()).ToArray();
    }

    static Text Box()
    {
        return Find("TextBox").GetComponent<Text>();
    }

    /// <summary>
    /// First throws when no object has the name. Where several share a name, as the walls do, the
    /// earliest built is returned.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }

    static Vector3 At(string name)
    {
        return Find(name).transform.position;
    }

    [Fact]
    public void SpaceOnTheStartScreenLoadsTheInsideOnceAndEscapeQuits()
    {
        // The second space, in level 1 with nobody near, neither reloads nor opens the text box.
        Assert.Equal(new[] { "level 0", "level 1", "quit" }, Play("space;wait 0.2;space;wait 0.2;escape;space"));
        // Box is the level 1 text box, which is still in the scene after the quit.
        Assert.False(Box().isActive);
    }

    [Fact]
    public void ArrowsMoveWholeCellsAndTurnThePlayer()
    {
        // "left" is one held frame plus one released frame, which moves the player 0.2. The wait
        // then finishes the cell at x 2.
        var lines = Play("space;left;wait 0.5");
        Assert.Equal(new[] { "Player 2.8 0", "Player 2 0" }, lines.Where(l => l.StartsWith("Player ")));
        // 270 is facing -x. After "down", 180 is facing -z.
        Assert.Equal(270, Find("Player").transform.eulerAngles.y);
        Play("space;down 0.3;wait 0.5");
        // down 0.3 is 15 frames, and the player ends two cells down at z -2.
        Assert.Equal(new Vector3(3, 0, -2), At("Player"));
        Assert.Equal(180, Find("Player").transform.eulerAngles.y);
    }

    [Fact]
    public void WallsAndTheOpenTextBoxStopThePlayer()
    {
        // left 1 is 50 frames, but the wall at x 0 stops the player in the cell next to it, at x
        // 1.
        Play("space;left 1;wait 0.5");
        Assert.Equal(new Vector3(1, 0, 0), At("Player"));
        // Up puts the player under upstairsBunny at (3, 2), and space opens the box. While the box
        // is open, holding right leaves the player where it is.
        Play("space;up;wait 0.5;space;right 0.5;wait 0.5");
        Assert.Equal(new Vector3(3, 0, 1), At("Player"));
    }

    [Fact]
    public void CameraFollowsThePlayerOnXWithinZeroTo17()
    {
        Assert.Contains("Camera 2 -10", Play("space;left;wait 0.5"));
        // Going left from x 3 takes the player below 0, and the camera's x is held at 0.
        Play("space;down 0.3;left 1;wait 0.5");
        Assert.Equal(0, At("Camera").x);
        // right 4 is 200 frames, which takes the player past x 17, while the camera stops at 17.
        Play("space;down 0.3;right 4;wait 0.5");
        Assert.True(At("Player").x > 17);
        Assert.Equal(17, At("Camera").x);
    }

    [Fact]
    public void NPCsTalkLineByLineAndFreeThePlayerAfterTheLast()
    {
        Play("space;up;wait 0.5;space;wait 0.5");
        // One tapped space shows only part of the stored line. Holding space for 0.5 s shows more
        // than three further characters.
        int tapped = Box().dispText.Length;
        Assert.StartsWith(Box().dispText, Box().storedText);
        Play("space;up;wait 0.5;space 0.5");
        Assert.True(Box().dispText.Length > tapped + 3);

        // One press after the first line does nothing, two show the next, and one each line after;
        // the press that closes the box does not open it again.
        var lines = Play("space;up;wait 0.5;space;wait 2;space;wait 2;space;wait 2;space;wait 2;space;space;wait 0.5;"
            + "right 0.4;wait 0.5;space;wait 2;space;space;wait 2;space;wait 1;space;wait 0.5;right 0.2;wait 0.5");
        Assert.Equal(new[] { "JESS: IT'S OKAY BUN BUNS", "BUN BUNS: ...", "JESS: ... IT'S OKAY", "HULLO THAR FREND", "I'M JUST A TEST, MATE", "BYE" }, Said(lines));
        // After the last line, right 0.2 moves the player on from (5, 1) to (6, 1), under
        // NPCTalking.
        Assert.Equal(new Vector3(6, 0, 1), At("Player"));
    }

    [Fact]
    public void NPCadvancedWandersAroundItsStartAndStandsStillToTalk()
    {
        // down 1.3 is 65 frames, which brings the player from (3, 0) to NPCadvanced's start at (3,
        // -7).
        var lines = Play("space;down 1.3;wait 0.3;space;wait 8;space;space;wait 1;space;wait 3;space");
        Assert.Equal(new[] { "I AM AN ADVANCED NPC", "...", "I DON'T ACTUALLY KNOW WHAT THAT MEANS." }, Said(lines));
        // While the dialogue runs, no NPCadvanced position is printed.
        Assert.DoesNotContain(lines, l => l.StartsWith("NPCadvanced "));
        // 3000 waits of 0.1 s are 5 frames each, and a position line follows each wait in which
        // NPCadvanced moved.
        var steps = Play("space;" + string.Concat(Enumerable.Repeat("wait 0.1;", 3000)))
            .Where(l => l.StartsWith("NPCadvanced ")).Select(l => l.Split(' ').Skip(1).Select(float.Parse).ToArray()).ToList();
        Assert.True(steps.Count > 20);
        var from = new[] { 3f, -7f };
        foreach (var to in steps)
        {
            // Between two reports it changes only x or only z. It stays within 5 of (3, -7) and
            // never comes within a cell of the wall at (4, -7).
            Assert.True(to[0] == from[0] || to[1] == from[1]);
            Assert.True(Math.Sqrt((to[0] - 3) * (to[0] - 3) + (to[1] + 7) * (to[1] + 7)) < 5);
            Assert.False(Math.Abs(to[0] - 4) < 1 && Math.Abs(to[1] + 7) < 1, "NPCadvanced went through the wall");
            from = to;
        }

        // Two cells left of its start, a step right past the start meets the wall beyond it.
        var npc = Find("NPCadvanced").GetComponent<NPCadvanced>();
        // Search is drained with MoveNext, without engine frames, so its yields do not wait. It is
        // repeated 200 times from the same cell.
        for (int i = 0; i < 200; i++)
        {
            npc.transform.position = new Vector3(1, 0, -7);
            npc.moving = false;
            var search = npc.Search();
            while (search.MoveNext())
            {
            }
            Assert.False(npc.moving && npc.targetPoint.x > 3, "NPCadvanced would walk through the wall");
        }
    }

    [Fact]
    public void SpaceNextToTheKeyPicksItUpAndSpaceAgainDropsIt()
    {
        Play("space;right 0.8;wait 0.5;space;left 0.4;wait 1");
        var key = Find("Key");
        var player = Find("Player").GetComponent<Player>();
        // While held, the key stands at (5, -1) as a trigger, so it no longer blocks.
        Assert.Equal(new Vector3(5, 0, -1), key.transform.position);
        Assert.True(key.GetComponent<Collider>().isTrigger);
        Assert.Same(key, player.heldItem);
        key.SendMessage("Consume");
        // Destruction happens at the end of a frame. Only after Engine.Frame does the key compare
        // equal to null.
        Engine.Frame(Game.FrameLength);
        Assert.True(key == null);
        Assert.False(player.isHolding);

        // The second space drops the key at (5, -1) with its collider solid again.
        Play("space;right 0.8;wait 0.5;space;left 0.4;wait 1;space;right 0.4;wait 1");
        Assert.Equal(new Vector3(5, 0, -1), At("Key"));
        Assert.False(Find("Key").GetComponent<Collider>().isTrigger);
        Assert.False(Find("Player").GetComponent<Player>().isHolding);
    }

    [Fact]
    public void DanielTalksOnceAtTrigger1AndMovesOnWhenTheShovelIsTaken()
    {
        // Back out of trigger1 and in again, on to Daniel, then to the shovel and back.
        var lines = Play(Outside + "right 1.5;wait 3;space;wait 2;space;space;wait 3;space;wait 4;space;wait 4;space;wait 2;space;wait 4;"
            + "space;wait 4;space;wait 1;left 0.4;wait 0.5;right 1.6;wait 0.5;space;wait 3;space;space;wait 0.5;"
            + "right 0.4;wait 0.5;space;wait 0.5;left 0.4;wait 0.5;space;wait 3;space;space;wait 3;space;wait 0.5");
        Assert.Equal(new[]
        {
            "DANIEL: FUCK IT", "DANIEL: KILL HER, JOSIAH", "JOSIAH: HEY NOW, IF I LET GO SHE'LL RUN OFF",
            "LAURA: NO NO, I WON'T, JUST PLEASE LET ME GO", "DANIEL: FUCK", "JOSIAH: CALM DOWN, CHARLIE'S HERE NOW",
            "DANIEL: CHARLIE, GO GET THAT SHOVEL", "DANIEL: GO GET THAT SHOVEL", "DANIEL: WHAT ARE YOU WAITING FOR", "DANIEL: KILL HER!!",
        }, Said(lines));
        // These position lines show josiah, laura and Daniel having moved during the scene.
        Assert.Contains("josiah 26.4 0", lines);
        Assert.Contains("laura 25 0", lines);
        Assert.Contains("Daniel 18.5 1", lines);
        Assert.Same(Find("Player").transform, Find("Shovel").transform.parent);
        // The taken shovel is parented to the player at a fixed local offset.
        Assert.Equal(new Vector3(2.6f, -0.15f, 2f), Find("Shovel").transform.localPosition);
        Assert.Equal(2, Find("Daniel").GetComponent<Daniel>().section);
    }

    [Fact]
    public void TheShovelStaysBeforeDanielSendsForIt()
    {
        Play(Outside + "down 0.3;wait 0.5;right 3.1;wait 0.5;space;wait 0.5");
        // The player stands at (21, -2), under the shovel at (21, -1). The shovel is its active
        // NPC, yet the shovel is not taken and no box opens.
        Assert.Equal(new Vector3(21, 0, -2), At("Player"));
        Assert.Same(Find("Shovel").GetComponent<Collider>(), Find("PlayerTrigger").GetComponent<PlayerTrigger>().activeNPC);
        Assert.Equal(new Vector3(21, 0, -1), At("Shovel"));
        Assert.False(Box().isActive);
    }

    [Fact]
    public void LauraRaisesTheShovelAndTheEndCardFollows()
    {
        const string ToLaura = Outside + "down 0.3;wait 0.5;right 3.7;wait 0.5;up;wait 0.5;space;wait 0.9";
        Assert.Contains("No no", Play(ToLaura));
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1.7f, Find("Shovel").transform.localPosition.y);
        // The extra waits load level 3, where endcard reports a move to x 13.6.
        Assert.Equal(new[] { "No no", "level 3", "endcard 13.6 0" }, Play(ToLaura + ";wait 0.2;wait 4.8;wait 0.4").TakeLast(3));
    }

    [Fact]
    public void StairsLeadOutsideAndTheDoorThatEOpensLeadsInside()
    {
        // The door is shut until e's second line: the player stops at it.
        var lines = Play(Outside + "left 1;wait 0.5;space;wait 3;space;space;wait 2;space;wait 2;space;wait 0.5;left;wait 1");
        Assert.Equal(new[] { "level 0", "level 1", "level 2" }, lines.Take(3));
        // The player stops at x 1 beside the shut door at x 0.
        Assert.Contains("Player 1 0", lines);
        Assert.Equal(new[] { "HEY, I'LL OPEN THAT DOOR FOR YOU", "WAIT FOR IT...", "SHWOOOOOOOOSH" }, Said(lines));
        // After the door opens, walking left loads level 1 again.
        Assert.Equal("level 1", lines.Last());
        // The Global object from level 0 is still in the scene in level 1.
        Assert.False(GameObject.FindWithTag("Global").GetComponent<global>().isStartScreen);
    }
}
