using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: registers the scene and prefab builders, loads the launch scene, then
/// reads commands (show, show NAME, click NAME, tap NAME, drag NAME DX DY, type NAME TEXT, wait SECONDS, quit) from
/// standard input. A NAME is a name or a path, each part of it "NAME#N" for the N-th of same-named siblings on screen.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Builders.Register();
        Builders.NewPlayerGuide = true;
        SceneManager.LoadScene(LevelNameDic.LevleNameDictionary[-2]);
        StandIn.Run(2);
        string line;
        while (!StandIn.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "":
                    break;
                case "show":
                    GameObject shown = arg == "" ? null : StandIn.Find(arg);
                    Console.Write(arg == "" ? StandIn.Screen() : shown != null ? StandIn.Screen(shown) : $"no active object '{arg}'\n");
                    break;
                case "click":
                case "tap":
                    GameObject go = StandIn.Find(arg);
                    bool done = go != null && (parts[0] == "click" ? StandIn.Click(go) : StandIn.Tap(go));
                    if (!done) Console.WriteLine(go == null ? $"no active object '{arg}'" : $"'{arg}' takes no {parts[0]}");
                    StandIn.Run(0.1f);
                    break;
                case "drag":
                    string[] drag = arg.Split(' ');
                    GameObject dragged = drag.Length == 3 ? StandIn.Find(drag[0]) : null;
                    if (dragged == null || !StandIn.Drag(dragged, new Vector2(float.Parse(drag[1]), float.Parse(drag[2])))) Console.WriteLine($"can't drag '{arg}'");
                    StandIn.Run(0.1f);
                    break;
                case "type":
                    string[] typed = arg.Split(' ', 2);
                    GameObject field = StandIn.Find(typed[0]);
                    if (field == null || !StandIn.Type(field, typed.Length > 1 ? typed[1] : "")) Console.WriteLine($"can't type into '{typed[0]}'");
                    StandIn.Run(0.1f);
                    break;
                case "wait":
                    StandIn.Run(float.TryParse(arg, out float s) ? s : 1);
                    break;
                case "quit":
                    StandIn.Quit();
                    break;
                default:
                    Console.WriteLine("commands: show, show NAME, click NAME, tap NAME, drag NAME DX DY, type NAME TEXT, wait SECONDS, quit (NAME#N: the N-th of that name)");
                    break;
            }
        }
        if (!StandIn.HasQuit)
        {
            StandIn.Run(3);
            StandIn.Quit();
        }
        return 0;
    }
}
