/*
 * Runs the game from the console on one Scene. Each input line is checked, then turned into held
 * keys, button calls and a number of engine frames. An accepted line is followed by a status line
 * with the time, level, timer, Kira's x and any panel text.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

//игра из введённых команд: строка за строкой
public static class Program
{
    static readonly string[] Buttons = { "Start_game", "Exit_Game", "Restart", "Level1_Door", "Level2_Valve", "Level3_Door", "Level3_Valve", "Level4_Door", "Level4_Valve" };

    static void Main()
    {
        bool quit = false;
        // The loop ends after the line during which Application.quitting fires, or at the end of
        // input.
        Application.quitting += () => quit = true;
        var scene = new Scene();
        Console.WriteLine(Status(scene));
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (Run(scene, line))
                Console.WriteLine(Status(scene));
        }
    }

    public static bool Run(Scene scene, string line)//клавиши держатся N кадров, кнопки жмутся после первого
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The first all-digit word is the frame count, so "d 80" holds d for 80 frames. A second
        // digit word that differs from it is reported as unknown, and a count beyond int range
        // makes int.Parse throw.
        var number = words.FirstOrDefault(w => w.All(char.IsDigit));
        // Each word is looked up as the Keyboard field named word + "Key", so "d", "leftArrow" and
        // "digit3" are keys. Any other word gives null at the same index, which the unknown check
        // below relies on.
        var keys = words.Select(w => typeof(Keyboard).GetField(w + "Key")?.GetValue(Keyboard.current) as KeyControl).ToArray();
        var unknown = words.Where((w, i) => w != number && keys[i] == null && w != "space" && !Buttons.Contains(w)).FirstOrDefault();
        if (unknown != null)
        {
            Console.WriteLine("unknown command: " + unknown);
            return false;
        }
        foreach (var key in keys.Where(k => k != null))
            key.isPressed = true;
        // A count of 0 runs no frame, so keys are pressed and released but buttons and space in
        // that line do nothing.
        for (int frame = 0; frame < (number == null ? 1 : int.Parse(number)); frame++)
        {
            Engine.Frame();
            if (frame > 0)
                continue;
            foreach (var word in words)
            {
                if (word == "space" && scene.Map.Panel.Panel_GO.activeSelf)//пробел привязан к панели
                    scene.Map.Panel.Probel();
                else if (Buttons.Contains(word))
                    typeof(Map).GetMethod(word).Invoke(scene.Map, null);
            }
        }
        foreach (var key in keys.Where(k => k != null))
            key.isPressed = false;
        return true;
    }

    public static string Status(Scene scene)
    {
        // Kira[0] is never set, so the null check is needed.
        var kira = scene.Kira.FirstOrDefault(k => k != null && k.gameObject.activeInHierarchy);
        var panel = scene.Map.Panel;
        return $"> time {Time.time:0.00} level {scene.Map.Levels} timer {scene.Map.Timer}"
            + (kira == null ? "" : $" x {kira.transform.localPosition.x}")
            + (panel.Panel_GO.activeSelf ? " panel: " + panel.Text_Panel.GetComponent<Text>().text : "");
    }
}
