// Test helpers: each test starts the game the way the example does, on a fresh engine, fresh game
// statics, English unless it sets its own language and a PlayerPrefs folder of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static Dictionary<FieldInfo, object> initial;
    readonly string prefsDir = Path.Combine(Path.GetTempPath(), "colourclimb-tests", Guid.NewGuid().ToString());
    protected Runner game;

    static IEnumerable<FieldInfo> StaticFields() =>
        new[] { typeof(GameManager).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral);

    static object Copy(object value) =>
        value is ICollection c && !(value is Array) ? Activator.CreateInstance(value.GetType(), c) : value;

    // Puts every static field of the game and the stand-ins back to its value at the first start.
    static void ResetStatics()
    {
        initial ??= StaticFields().ToDictionary(f => f, f => Copy(f.GetValue(null)));
        foreach (var (f, value) in initial)
        {
            if (!f.IsInitOnly) f.SetValue(null, Copy(value));
            else if (f.GetValue(null) is IList list && !(list is Array)) { list.Clear(); foreach (var x in (IList)value) list.Add(x); }
            else if (f.GetValue(null) is IDictionary map) { map.Clear(); foreach (DictionaryEntry x in (IDictionary)value) map.Add(x.Key, x.Value); }
            else if (f.GetValue(null) is ICollection set) f.FieldType.GetMethod("Clear")?.Invoke(set, null);
        }
        Debug.unityLogger.logEnabled = true;
    }

    protected GameTest()
    {
        ResetStatics();
        Application.persistentDataPath = prefsDir;
        Application.systemLanguage = SystemLanguage.English;
    }

    // Starts the game and lets it run for a second: level 1 is built and ready to play.
    protected void Boot(float seconds = 1f)
    {
        game = new Runner();
        game.Wait(seconds);
    }

    protected string Run(params string[] commands)
    {
        foreach (var c in commands) game.Run(c);
        return game.Status();
    }

    protected static GameManager Game => GameManager.instance;
    protected static UIManager UI => GameManager.instance.uiManager;
    protected static PlayerController Ball => GameManager.instance.levelGenerator.playerController;
    protected static List<GameObject> Blocks(string tag) =>
        Game.levelGenerator.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf && g.CompareTag(tag)).ToList();

    public void Dispose()
    {
        if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
    }
}
