// Plays the engine's part: builds the scene, runs its frames and takes typed commands, one a line,
// until the end of input. Each command is followed by one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: call <object> <method> [argument] | wait <seconds> | key <KeyCode> | hour <0-24> | water enter|exit <animal> | show";

    public static void Main()
    {
        GameScene.Build();
        Engine.Frame();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "call":
                Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                Engine.Frame();
                break;
            case "wait":
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "hour":
                UnityEngine.Object.FindObjectOfType<UniStormMobileWeatherSystem_C>().Hour = int.Parse(words[1]);
                Engine.Frame();
                break;
            case "water":
                Find(words[2]).SendMessage(words[1] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameObject.FindWithTag("Water").GetComponent<Collider>());
                Engine.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no object named " + name + " in the scene");
        }
        return go;
    }

    // What the screen holds: the active objects with their texts, fills, sounds and health.
    static void Show()
    {
        Console.WriteLine("level " + (UserPrefs.CurrentLevel + 1) + ", XP " + UserPrefs.CurrentLevelXP + ", gems " + UserPrefs.Gems + ", quests completed " + UserPrefs.QuestCompleted);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.gameObject.hideFlags == HideFlags.HideAndDontSave)
            {
                continue;
            }
            var parts = new List<string> { Path(t) };
            if (t.tag != "Untagged")
            {
                parts.Add("[" + t.tag + "]");
            }
            Text text = t.GetComponent<Text>();
            if (text)
            {
                parts.Add("\"" + text.text + "\"");
            }
            Image image = t.GetComponent<Image>();
            if (image)
            {
                parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            AudioSource source = t.GetComponent<AudioSource>();
            if (source)
            {
                parts.Add((source.Playing ? "playing " + source.Playing.name : "silent") + (source.mute ? ", muted" : ""));
            }
            Charactor animal = t.GetComponent<Charactor>();
            if (animal)
            {
                parts.Add("health " + animal.getHealth().ToString("0.00", CultureInfo.InvariantCulture) + ", packs " + animal.getHealthPack() + ", bites " + animal.DeadPack
                    + ", speed " + t.GetComponent<BehaviorTree>().GetVariable("Speed").GetValue() + ", offset " + t.GetComponent<NavMeshAgent>().baseOffset);
            }
            Controller lion = t.GetComponent<Controller>();
            if (lion)
            {
                parts.Add("lion " + lion.Name + (lion.isFemale ? " (female)" : "") + ", health " + lion.Health);
            }
            Console.WriteLine("  " + string.Join(" ", parts));
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
