// The host's part: the phone and Unity. Loads the boot scene, registers SampleScene, steps frames of
// 1/50 s and reads commands from standard input, printing a status line after each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.utility.zeus;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Runner
{
    public const float Frame = 0.02f;
    static readonly Vector2 Centre = new Vector2(540, 960);

    public Runner()
    {
        Host.RegisterScene("SampleScene", SampleScene.Build);
        new GameObject("Boot").AddComponent<StartGame>();
    }

    public bool Quit => Host.quitRequested;

    public void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Frame) && !Quit; i++) Host.Step(Frame);
    }

    static GameObject Ball => GameManager.instance?.levelGenerator.playerController.gameObject;

    // The active objects named or tagged NAME.
    static IEnumerable<GameObject> Named(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name || g.CompareTag(name));

    // The nearest active object named or tagged NAME to WHO.
    static GameObject Nearest(string name, GameObject who) =>
        Named(name).Where(g => g != who)
            .OrderBy(g => (g.transform.position - who.transform.position).sqrMagnitude).FirstOrDefault();

    static GameObject Who(string[] args) => args.Length > 2 ? Named(args[2]).FirstOrDefault() : Ball;

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Runs one command; returns false when the run should end.
    public bool Run(string line)
    {
        var args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0) return true;
        switch (args[0])
        {
            case "quit": return false;
            case "show": break;
            case "wait": Wait(Number(args[1])); break;
            case "tap":
                var at = args.Length > 2 ? new Vector2(Number(args[1]), Number(args[2])) : Centre;
                Host.SetPointer(true, at); Wait(Frame);
                Host.SetPointer(false, at); Wait(Frame);
                break;
            case "drag":
                var delta = new Vector2(Number(args[1]), Number(args[2]));
                Host.SetPointer(true, Centre); Wait(Frame);
                for (int i = 1; i <= 10; i++) { Host.SetPointer(true, Centre + delta * (i / 10f)); Wait(Frame); }
                Host.SetPointer(false, Centre + delta); Wait(Frame);
                break;
            case "click":
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == args[1]);
                if (button == null || !button.interactable) Console.WriteLine($"no active, interactable button {args[1]}");
                else button.onClick.Invoke();
                Wait(Frame);
                break;
            case "type":
                var input = Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.name == args[1]);
                if (input == null) Console.WriteLine($"no active input field {args[1]}");
                else { input.text = string.Join(' ', args.Skip(2)); input.onEndEdit.Invoke(input.text); }
                Wait(Frame);
                break;
            case "hit":
            case "enter":
            case "leave":
                var who = Who(args);
                var target = who == null ? null : Nearest(args[1], who);
                if (target == null) Console.WriteLine($"nothing named or tagged {args[1]}");
                else if (args[0] == "hit")
                    Host.Collide(who, target, (who.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero) - (target.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero));
                else Host.Trigger(target, who, args[0] == "enter");
                Wait(Frame);
                break;
            case "send":
                var receiver = GameObject.Find(args[1]);
                object value = args.Length < 4 ? null : bool.TryParse(args[3], out var flag) ? flag : int.TryParse(args[3], out var n) ? n : args[3];
                if (receiver == null) Console.WriteLine($"no active object {args[1]}");
                else receiver.SendMessage(args[2], value);
                Wait(Frame);
                break;
            case "sdk":
                Host.UnitySendMessage("CallbackWrapper", args[1], string.Join(' ', args.Skip(2)));
                Wait(Frame);
                break;
            case "key":
                if (args[1] == "escape") Host.PressKey(KeyCode.Escape);
                Wait(Frame);
                break;
            default: Console.WriteLine($"unknown command {args[0]}"); break;
        }
        return !Quit;
    }

    public string Status()
    {
        var gm = GameManager.instance;
        if (gm == null) return $"t={Time.time:0.00} booting";
        var ui = gm.uiManager;
        var blocks = gm.levelGenerator.transform.Cast<Transform>().Where(x => x.gameObject.activeSelf).ToList();
        var panels = new[] { ui.panels.pnl_menu, ui.panels.pnl_inGame, ui.panels.pnl_continue, ui.panels.pnl_restart, ui.panels.pnl_gameEnd, ui.panels.pnl_pause, gm.rateManager.gameObject, GameObject.Find("pnl_build") }
            .Where(x => x != null && x.activeInHierarchy).Select(x => x.name);
        var state = GameManager.isRunning ? "running" : GameManager.isReady ? "ready" : "-";
        return string.Join(" | ",
            $"t={Time.time:0.00}", $"level {SaveLoadManager.getLevel()}", state,
            $"score {ui.txts.txt_score.text}", $"best {SaveLoadManager.getBestRecordScore()}", $"coins {SaveLoadManager.getCoin()}",
            $"bar {ui.imgs.img_bar.fillAmount:0.00}", $"ball {(Ball.activeSelf ? Ball.transform.position.ToString() : "shattered")}",
            $"camera {gm.cameraController.transform.position}", $"timeScale {Time.timeScale:0.0}",
            $"Friend {blocks.Count(x => x.CompareTag("Friend"))} Enemy {blocks.Count(x => x.CompareTag("Enemy"))}",
            $"panels {string.Join(",", panels)}",
            $"tip {(ui.tips.root.activeSelf ? ui.tips.txt.text : "-")}",
            $"timer {(ui.panels.pnl_continue.activeSelf ? ui.txts.txt_timer.text : "-")}",
            $"gui {string.Join(",", Host.guiLabels)}");
    }
}

public static class Program
{
    // Settings of the phone and the SDK for a run, from the environment: SDK_includeAd, SDK_rewardVideo,
    // SDK_interstitialAvailable, SDK_nativeAdAvailable, SDK_channel, SDK_switch_<key>, DEBUG_BUILD.
    static void Configure()
    {
        foreach (var name in new[] { "includeAd", "rewardVideo", "interstitialAvailable", "nativeAdAvailable", "channel" })
            if (Environment.GetEnvironmentVariable("SDK_" + name) is string value)
            {
                var field = typeof(AresAdInterface).GetField(name);
                field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            }
        foreach (DictionaryEntry e in Environment.GetEnvironmentVariables())
            if (((string)e.Key).StartsWith("SDK_switch_")) AresAdInterface.switches[((string)e.Key).Substring(11)] = bool.Parse((string)e.Value);
        if (Environment.GetEnvironmentVariable("DEBUG_BUILD") is string debug) Debug.isDebugBuild = bool.Parse(debug);
    }

    public static void Main()
    {
        Configure();
        var runner = new Runner();
        runner.Wait(Runner.Frame);
        Console.WriteLine(runner.Status());
        string line;
        while (!runner.Quit && (line = Console.ReadLine()) != null)
        {
            bool goOn = runner.Run(line);
            Console.WriteLine(runner.Status());
            if (!goOn) break;
        }
        PlayerPrefs.Save();
    }
}
