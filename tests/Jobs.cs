/*
 * Plays the game through the host's command lines in xUnit tests and checks the resulting scene.
 * Each test builds a fresh Scene, which resets the static engine clock and behaviour list. Lines
 * go to Program.Run just as the console sends them, so each number is a count of 0.02 s frames.
 * Checks read Map fields, animator bools and x positions, or count "plays" lines that Heard
 * captures from the engine log. Level2, Level3 and Level4 are scripts that extend one another to
 * reach each level.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//задачи игры, сыгранные через сцену и команды хоста
public class Jobs
{
    /// <summary>
    /// Start_game plus 102 frames finishes the intro; then the level 1 door, 80 frames of d and f
    /// bring Levels to 2.
    /// </summary>
    static readonly string[] Level2 = { "Start_game", "102", "Level1_Door", "d 80", "f" };
    static readonly string[] Level3 = Level2.Concat(new[] { "Level1_Door", "Level2_Valve", "d 110", "f" }).ToArray();
    static readonly string[] Level4 = Level3.Concat(new[] { "Level3_Door", "450", "Level3_Valve", "Level3_Door", "d 200", "f" }).ToArray();

    static Scene Play(params string[] lines)
    {
        var scene = new Scene();
        Play(scene, lines);
        return scene;
    }

    /// <summary>
    /// Run's result and any "unknown command" message are ignored, so a misspelt word only does
    /// nothing.
    /// </summary>
    static void Play(Scene scene, params string[] lines)
    {
        foreach (var line in lines)
            Program.Run(scene, line);
    }

    static bool Bool(GameObject go, string name) => go.GetComponent<Animator>().GetBool(name);

    static float X(GameObject go) => go.transform.localPosition.x;

    /// <summary>
    /// Swaps Console.Out for a buffer while the lines run, then counts " plays &lt;clip&gt;" log
    /// lines. sound is a regular expression, so "tick|shluz" counts both clips.
    /// </summary>
    static int Heard(Scene scene, string sound, params string[] lines)//сколько раз прозвучал звук
    {
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Play(scene, lines);
        Console.SetOut(output);
        return Regex.Matches(log.ToString(), $" plays ({sound})").Count;
    }

    [Fact]
    public void Menu_and_start()
    {
        var scene = Play();
        var map = scene.Map;
        // With no lines, this is the state right after Engine.Load.
        Assert.Equal(new[] { true, false, false, false, false }, new[] { map.Level0, map.Level1, map.Level2, map.Level3, map.Level4 }.Select(l => l.activeSelf));
        Play(scene, "Start_game");
        Assert.True(Bool(map.Level0, "Start"));
        Assert.True(map.Button_sound.GetComponent<AudioSource>().isPlaying);
        // The intro counts 2 s from Start_game: after 90 more frames the menu is still up, and
        // after 12 more level 1 and the panel are shown.
        Play(scene, "90");
        Assert.Equal(0, map.Levels);
        Play(scene, "12");
        Assert.Equal(1, map.Levels);
        Assert.True(map.Level1.activeSelf && !map.Level0.activeSelf && map.Panel.Panel_GO.activeSelf);
    }

    [Fact]
    public void Story_dialog()
    {
        var scene = Play("Start_game", "102");
        var panel = scene.Map.Panel;
        var text = panel.Text_Panel.GetComponent<Text>();
        Play(scene, "2");
        Assert.Equal("Lin", text.text);
        Assert.True(panel.Timur.activeSelf && !panel.Kira.activeSelf);
        Play(scene, "space", "1");
        Assert.Equal("Line 1", text.text);
        Play(scene, "space", "1");
        Assert.Equal("Li", text.text);
        Assert.True(panel.Kira.activeSelf && !panel.Timur.activeSelf);
        Play(scene, "10");
        panel.propusk_text = true;
        Play(scene, "space", "space", "space", "space");
        Assert.Equal("Line 6", text.text);
        Assert.True(Bool(panel.Black_GO, "Black") && panel.Timur_GO.activeSelf);
        Play(scene, "50");
        Assert.False(panel.Timur_GO.activeSelf);
        Play(scene, "space", "space", "space", "space");
        Assert.True(!panel.Panel_GO.activeSelf && panel.Education.activeSelf);
        Play(scene, "Level1_Door", "d 80", "f");
        Assert.Equal("Line 11", text.text);
        Play(scene, "space", "space", "space", "space", "space");
        Assert.Equal("Line 16", text.text);
        Play(scene, "space");
        Assert.False(panel.Panel_GO.activeSelf);
    }

    [Fact]
    public void Walking()
    {
        var scene = Play("Start_game", "102", "d 10");
        var kira = scene.Kira[1];
        // Ten frames of d move Kira from 0 to 72. Holding longer stops at 578, and leftArrow stops
        // at -700: the limits Scene gives level 1.
        Assert.Equal(72, X(kira.gameObject));
        Assert.True(kira.transform.localScale.x > 0 && Bool(kira.Kira_GO, "Run"));
        Assert.True(kira.Audio_Kira.GetComponent<AudioSource>().isPlaying);
        Play(scene, "d 100");
        Assert.Equal(578, X(kira.gameObject));
        Play(scene, "leftArrow 200");
        Assert.Equal(-700, X(kira.gameObject));
        Assert.True(kira.transform.localScale.x < 0 && kira.F.transform.localScale.x < 0 && kira.Time_Bracelet.transform.localScale.x < 0);
        Play(scene, "1");
        Assert.False(Bool(kira.Kira_GO, "Run"));
    }

    [Fact]
    public void Timer()
    {
        var scene = Play("Start_game", "102", "digit3");
        Assert.Equal(3, scene.Map.Timer);
        Assert.Equal("3", scene.Kira[1].Time_Bracelet.GetComponent<Text>().text);
    }

    [Fact]
    public void Bracelet()
    {
        var scene = Play("Start_game", "102", "e");
        var kira = scene.Kira[1];
        Assert.True(Bool(kira.Kira_GO, "Bracelet") && Bool(kira.Bracelet, "Bracelet") && Bool(kira.Valve, "Bracelet"));
        Play(scene, "1");
        Assert.False(Bool(kira.Kira_GO, "Bracelet") || Bool(kira.Bracelet, "Bracelet") || Bool(kira.Valve, "Bracelet"));
    }

    [Fact]
    public void Doors()
    {
        // With a 2 s timer the door sound plays at once. DoorLevel1 and the Door bool change only
        // 100 frames after the press: false after 99 frames, true on the 100th.
        var scene = Play("Start_game", "102", "digit2 Level1_Door");
        var map = scene.Map;
        Assert.True(map.Audio_door.GetComponent<AudioSource>().isPlaying);
        Play(scene, "99");
        Assert.False(map.DoorLevel1 || Bool(map.Door_GO, "Door"));
        Play(scene, "1");
        Assert.True(map.DoorLevel1 && Bool(map.Door_GO, "Door"));
    }

    [Fact]
    public void Airlock()
    {
        var scene = Play(Level2);
        Play(scene, "Level1_Door");
        // Level1_Door was pressed again first; Airlock_with_the_door_open_kills uses the valve
        // without that. With the 2 s timer, 99 frames bring one tick or shluz sound and the
        // monster stays. The 100th frame brings two more and removes it.
        Assert.Equal(1, Heard(scene, "tick|shluz", "digit2 Level2_Valve", "99"));
        Assert.True(scene.Map.Monster_Level1.activeSelf);
        Assert.Equal(2, Heard(scene, "tick|shluz", "1"));
        Assert.False(scene.Map.Monster_Level1.activeSelf);
        Assert.False(Bool(scene.Map.Level2, "Death"));
    }

    [Fact]
    public void Moving_between_levels()
    {
        var scene = Play(Level2);
        Assert.Equal(2, scene.Map.Levels);
        Play(scene, "a 100", "f");
        Assert.Equal(1, scene.Map.Levels);
        Play(scene, "d 80", "f", "d 110", "Level1_Door", "Level2_Valve", "f", "a 200", "f");
        Assert.Equal(2, scene.Map.Levels);
    }

    [Fact]
    public void Monsters()
    {
        // Walking 40 more frames right on level 2 without the airlock sets Death.
        var scene = Play(Level2.Append("d 40").ToArray());
        Assert.True(Bool(scene.Map.Level2, "Death"));

        scene = Play(Level4);
        var monster = scene.Map.MonsterLv4;
        Play(scene, "148");
        Assert.Equal(840, X(monster));
        Play(scene, "400");
        Assert.InRange(X(monster), -396, -284);
        Assert.False(Bool(monster, "muve"));
        Play(scene, "200");
        Assert.True(X(monster) > -284 && Bool(monster, "muve"));
        Play(scene, "500");
        Assert.True(X(monster) < 840 && Bool(monster, "muve"));
        Assert.False(Bool(scene.Map.Level4, "Death"));
        // With the level 4 door pressed, Death follows within 1000 frames, or within 750 when the
        // door is pressed on arrival.
        Play(scene, "Level4_Door", "1000");
        Assert.True(Bool(scene.Map.Level4, "Death"));

        scene = Play(Level4);
        Play(scene, "Level4_Door", "750");
        Assert.True(Bool(scene.Map.Level4, "Death"));
    }

    [Fact]
    public void Death_and_restart()
    {
        var scene = Play(Level2.Append("d 40").ToArray());
        // After Death, the door and valve still hide the monster but leave Death set. Restart
        // clears it, puts Kira back at x 0 and shows the monster again.
        Play(scene, "Level1_Door", "Level2_Valve", "1");
        Assert.True(Bool(scene.Map.Level2, "Death"));
        Assert.False(scene.Map.Monster_Level1.activeSelf);
        Play(scene, "Restart");
        Assert.False(Bool(scene.Map.Level2, "Death"));
        Assert.Equal(0, X(scene.Map.KiraLv2));
        Assert.True(scene.Map.Monster_Level1.activeSelf);

        scene = Play(Level4);
        Play(scene, "300", "Level4_Door", "d 60", "e Level4_Valve", "1", "Restart", "100");
        // After Restart on level 4 the monster is at 840 after 100 frames, the place Monsters sees
        // it 148 frames after arrival.
        Assert.Equal(840, X(scene.Map.MonsterLv4));
    }

    [Fact]
    public void Exit()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Play("Exit_Game");
        Assert.True(quit);
    }

    [Fact]
    public void Music_and_sound()
    {
        var scene = Play("1");
        var music = scene.Music.GetComponent<AudioSource>();
        Assert.Contains(music.clip, scene.Music.Music_list);
        Assert.Equal(0.3f, music.volume);
        // Map.Sound is static, so it is set back to 1 right after the frame that applies it.
        // Otherwise later scenes would see 0.5.
        Map.Sound = 0.5f;
        Play(scene, "1");
        Map.Sound = 1;
        Assert.Equal(0.5f, scene.Map.Audio_shluz.GetComponent<AudioSource>().volume);
        // Songs last 20 s, 1000 frames; over these 999 frames the test expects one new song and
        // music still playing.
        Assert.Equal(1, Heard(scene, "song", "999"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void Level4_valve_answers_only_to_the_bracelet_raised_at_it()
    {
        var scene = Play(Level4);
        var map = scene.Map;
        // Holding e at the valve on arrival changes nothing. After the door and 60 frames right,
        // the valve without e changes nothing either. With e it sets ValveLevel4, and Death
        // follows.
        Play(scene, "e Level4_Valve", "1");
        Assert.False(map.ValveLevel4 || Bool(map.ValveLv4, "Bracelet"));
        Play(scene, "Level4_Door", "d 60", "Level4_Valve", "1");
        Assert.True(X(map.KiraLv4) >= -390 && !map.ValveLevel4);
        Play(scene, "e Level4_Valve", "1");
        Assert.True(map.ValveLevel4 && Bool(map.Level4, "Death"));
    }

    [Fact]
    public void Airlock_with_the_door_open_kills()
    {
        var scene = Play(Level2);
        // The valve used on arrival, before the level's door is pressed, sets Death and leaves the
        // monster. On level 3, door, valve, door and 700 frames keep Kira alive.
        Play(scene, "Level2_Valve", "1");
        Assert.True(Bool(scene.Map.Level2, "Death"));
        Assert.True(scene.Map.Monster_Level1.activeSelf);

        scene = Play(Level3);
        Play(scene, "Level3_Valve", "1");
        Assert.True(Bool(scene.Map.Level3, "Death"));
        Assert.True(scene.Map.MonsterLv3.activeSelf);

        scene = Play(Level3);
        Play(scene, "Level3_Door", "Level3_Valve", "Level3_Door", "700");
        Assert.False(Bool(scene.Map.Level3, "Death"));
    }

    [Fact]
    public void Shut_door_stops_the_level3_monster_and_open_lets_it_reach_Kira()
    {
        var scene = Play(Level3);
        var map = scene.Map;
        Play(scene, "Level3_Door", "d 100");
        Assert.True(map.BlackLv3.activeSelf && Bool(map.DoorLv3, "Door"));
        Assert.Equal(7, X(map.KiraLv3));
        Play(scene, "420");
        Assert.InRange(X(map.MonsterLv3), 350, 490);
        Play(scene, "200");
        Assert.True(X(map.MonsterLv3) > 490 && !Bool(map.Level3, "Death"));
        Play(scene, "Level3_Valve", "1");
        Assert.False(map.MonsterLv3.activeSelf);

        scene = Play(Level3);
        // Without the door press, the monster reaches Kira from her left within 700 frames.
        Play(scene, "700");
        Assert.True(Bool(scene.Map.Level3, "Death"));
        Assert.True(X(scene.Map.MonsterLv3) < X(scene.Map.KiraLv3));
    }

    [Fact]
    public void F_at_a_wall_without_a_way_does_nothing()
    {
        // Unlike the Level2 script, this skips Level1_Door, so f at the right wall and at the left
        // wall leaves Levels at 1. Level 4 likewise stays after f at both ends.
        var scene = Play("Start_game", "102", "d 80", "f", "a 200", "f");
        Assert.Equal(1, scene.Map.Levels);

        scene = Play(Level4);
        Play(scene, "Level4_Door", "d 300", "f", "a 100", "f");
        Assert.Equal(4, scene.Map.Levels);
    }

    [Fact]
    public void Level1_story_runs_once()
    {
        var scene = Play("Start_game", "102");
        var panel = scene.Map.Panel;
        panel.propusk_text = true;
        // Ten spaces run the opening story, then the rest of the Level2 script and seven spaces
        // the second part. Going back to level 1 afterwards leaves the panel hidden.
        Play(scene, Enumerable.Repeat("space", 10).Concat(Level2.Skip(2)).Concat(Enumerable.Repeat("space", 7)).ToArray());
        Assert.Equal(2, scene.Map.Levels);
        Play(scene, "a 100", "f");
        Assert.Equal(1, scene.Map.Levels);
        Assert.False(panel.Panel_GO.activeSelf);
    }
}
