// The host example: does Unity's part for the scripts. It creates the first scene's root object
// "Entry", runs the player loop at about 60 frames a second, and maps typed lines to input, head
// turns and the phone side's messages.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Gvr.Internal;
using UnityEngine;
using ValleTra;

static class Program
{
    static void Main()
    {
        // Console.ReadLine blocks, so a background thread queues the lines and the main loop keeps
        // running frames while nothing is typed.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line.Trim());
            }
            // The end of input counts as "quit", so a piped script ends the host when it runs out.
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        // A phone keeps its data folder between starts.
        Host.DataFolder = Environment.GetEnvironmentVariable("VALLETRA_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".valletra");
        new GameObject("Entry").AddComponent<Entry>();
        while (!Host.HasQuit)
        {
            Host.RunFrame();
            string line;
            // Waiting at most 16 ms for a line is what paces an idle loop at about 60 frames a
            // second.
            if (lines.TryTake(out line, 16))
            {
                try
                {
                    if (!Run(line))
                    {
                        Host.Quit();
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    // The index error comes from a command given fewer words than it reads, such
                    // as "key" alone.
                    Console.WriteLine("bad line \"" + line + "\": " + (e is IndexOutOfRangeException ? "missing words" : e.Message));
                }
            }
        }
        // As the phone's engine does, the process ends with the quit, whatever threads remain.
        Environment.Exit(0);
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
                var until = DateTime.Now.AddSeconds(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                // Frames keep running for the whole wait, which is read in the invariant culture
                // ("wait 0.5" is half a second). The wait ends early on quit.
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
                var key = Enum.Parse<KeyCode>(words[1], true);
                Press(() => Input.SetKey(key, true), () => Input.SetKey(key, false));
                break;
            case "button":
                Press(() => Input.SetButton(words[1], true), () => Input.SetButton(words[1], false));
                break;
            case "axis":
                Input.SetAxis(words[1], Number(words[2]));
                break;
            case "look":
                if (words.Length > 2)
                {
                    // The first number is yaw and the second is pitch: "look 30 10" turns 30
                    // degrees sideways and 10 degrees down.
                    BaseVRDevice.GetDevice().HeadRotation = Quaternion.Euler(Number(words[2]), Number(words[1]), 0f);
                }
                else
                {
                    LookAt(At(words[1]));
                }
                break;
            case "text":
                Console.WriteLine("text " + At(words[1]).GetComponent<UnityEngine.UI.Text>()?.text);
                break;
            case "pause":
            case "resume":
                Host.Pause(words[0] == "pause");
                break;
            case "send":
                (GameObject.Find(words[1]) ?? throw new ArgumentException("no object " + words[1])).SendMessage(words[2], Rest(line, 3));
                break;
            case "native":
                PostNativeMessage(words[1], Rest(line, 2));
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown input: " + line);
                break;
        }
        return true;
    }

    static GameObject At(string path) => GameObject.Find(path) ?? throw new ArgumentException("no object at " + path);

    static float Number(string word) => float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);

    // The line after its first n words ("" when there is nothing more).
    static string Rest(string line, int n)
    {
        // Splitting into at most n+1 parts keeps the spaces inside the rest: Rest("send a b c d",
        // 3) is "c d".
        string[] parts = line.Split(' ', n + 1, StringSplitOptions.RemoveEmptyEntries);
        return parts.Length > n ? parts[n] : "";
    }

    // Turns the head so that the main camera faces the object (its box collider's centre, if it has one).
    static void LookAt(GameObject target)
    {
        Transform eye = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.transform, head = eye;
        // The search climbs to the object that carries GvrHead. If none does, it stops at the
        // root.
        while (head.GetComponent<GvrHead>() == null && head.parent != null)
        {
            head = head.parent;
        }
        BoxCollider box = target.GetComponent<BoxCollider>();
        Vector3 at = box != null ? target.transform.TransformPoint(box.center) : target.transform.position;
        // HeadRotation is relative to the head's parent, so the world rotation toward the target
        // is first taken out of the rig's frame.
        Quaternion rig = head.parent != null ? head.parent.rotation : Quaternion.identity;
        BaseVRDevice.GetDevice().HeadRotation = Quaternion.Inverse(rig) * Quaternion.LookRotation(at - eye.position);
        Console.WriteLine("look " + BaseVRDevice.GetDevice().HeadRotation.eulerAngles);
    }

    private delegate void PostNativeMessageFn(string key, string value);

    // Posts into the native queue of the player library that MessageService imports.
    static void PostNativeMessage(string key, string value)
    {
        // The library name comes from MessageService's own import, so the message reaches the same
        // native queue the scripts read.
        var import = (DllImportAttribute)typeof(MessageService).GetMethod("ReleaseStr").GetCustomAttributes(typeof(DllImportAttribute), false)[0];
        IntPtr library = NativeLibrary.Load(import.Value, typeof(MessageService).Assembly, null);
        Marshal.GetDelegateForFunctionPointer<PostNativeMessageFn>(NativeLibrary.GetExport(library, "PostNativeMessage"))(key, value);
    }

    static void Press(Action down, Action up)
    {
        // Down and up are one frame apart, so scripts that poll each frame see the press before it
        // is released.
        down();
        Host.RunFrame();
        up();
    }
}
