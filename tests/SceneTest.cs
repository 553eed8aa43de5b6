using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and UserPrefs hold static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game in the example's scene, with PlayerPrefs in a file of its own.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected readonly StringWriter Log = new StringWriter();

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Console.SetOut(Log);
        Restart();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    // As a new process: the scene built anew, UserPrefs empty until the game loads them.
    protected static void Restart()
    {
        Engine.Reset();
        foreach (var field in typeof(UserPrefs).GetFields())
        {
            field.SetValue(null, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
        }
        GameScene.Build();
        Engine.Frame();
    }

    // An object by its path from a root object, such as "DenStats/Mission1/Discription".
    protected static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform found = GameObject.Find(names[0])?.transform;
        for (int i = 1; i < names.Length && found; i++)
        {
            found = found.FindChild(names[i]);
        }
        return found ? found.gameObject : null;
    }

    protected static string Label(string path) => Find(path).GetComponentInChildren<Text>().text;
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static LevelManager Level => Get<LevelManager>("LevelManager");
    protected static QuestManager Quests => SingletonForScripts<QuestManager>.Instance;
    protected static SoundManager Sound => SingletonForScripts<SoundManager>.Instance;
}
