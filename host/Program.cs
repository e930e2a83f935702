// The host example: does Unity's part for the scripts. It creates the first scene's root object
// "Entry", runs the player loop at about 60 frames a second, and maps typed lines to input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using ValleTra;

static class Program
{
    static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line.Trim());
            }
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        new GameObject("Entry").AddComponent<Entry>();
        while (!Host.HasQuit)
        {
            Host.RunFrame();
            string line;
            if (lines.TryTake(out line, 16) && !Run(line))
            {
                Host.Quit();
            }
        }
    }

    // Returns false on "quit".
    static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "quit":
                return false;
            case "wait":
                var until = DateTime.Now.AddSeconds(double.Parse(words[1]));
                while (DateTime.Now < until && !Host.HasQuit)
                {
                    Host.RunFrame();
                    Thread.Sleep(16);
                }
                break;
            case "click":
                Press(() => Input.SetButton("Fire1", true), () => Input.SetButton("Fire1", false));
                break;
            case "back":
                Press(() => Input.SetKey(KeyCode.Escape, true), () => Input.SetKey(KeyCode.Escape, false));
                break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                Press(() => Input.SetKey(key, true), () => Input.SetKey(key, false));
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown input: " + line);
                break;
        }
        return true;
    }

    static void Press(Action down, Action up)
    {
        down();
        Host.RunFrame();
        up();
    }
}
