// The start: sets up the engine stand-in, registers scenes, assets and Java replacements, runs frames and commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    const float Frame = 1f / 60f;

    public bool Quit { get; private set; }

    // Frames keep pace with the clock (the game also reads DateTime and waits for real HTTP answers); off = as fast as possible.
    public bool RealTime { get; set; } = true;

    public static Host Start(string dataDir, int seed, TextWriter output)
    {
        Directory.CreateDirectory(dataDir);
        EngineHost.Output = output;
        // The launcher's folder (where the default container file lies), also when loaded by a test.
        var launcherDir = Path.GetDirectoryName(typeof(Host).Assembly.Location);
        EngineHost.Reset(dataDir, string.IsNullOrEmpty(launcherDir) ? AppContext.BaseDirectory : launcherDir, seed);
        RegisterJavaClasses();
        Assets.Register();
        foreach (var scene in typeof(Scenes).GetFields().Select(f => (string)f.GetValue(null)))
        {
            var build = typeof(Host).Assembly.GetType(scene + "Builder")?.GetMethod("Build");
            if (build != null)
                EngineHost.RegisterScene(scene, (Action)build.CreateDelegate(typeof(Action)));
        }
        var host = new Host();
        SceneManager.LoadScene(Scenes.DIRECTOR_SCENE);
        host.Run(1);
        // As Android does when the app starts (the game's session count and GAHelper's daily report start here).
        EngineHost.SendApplicationPause(false);
        EngineHost.SendApplicationFocus(true);
        host.Run(9);
        return host;
    }

    static void RegisterJavaClasses()
    {
        EngineHost.RegisterJavaClass("com.unity3d.player.UnityPlayer", typeof(com.unity3d.player.UnityPlayer));
        EngineHost.RegisterJavaClass("com.telrenex.gtm.GTMPlugin", typeof(com.telrenex.gtm.GTMPlugin));
        EngineHost.RegisterJavaClass("com.telrenex.microsupport.MicroNative", typeof(com.telrenex.microsupport.MicroNative));
    }

    public void Run(int frames)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < frames && !Quit; i++)
        {
            var ahead = TimeSpan.FromSeconds(i * (double)Frame) - clock.Elapsed;
            if (RealTime && ahead > TimeSpan.Zero)
                System.Threading.Thread.Sleep(ahead);
            EngineHost.Step(Frame);
            if (EngineHost.QuitRequested)
                Quit = true;
        }
    }

    public void Command(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || Quit)
            return;
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "tap":
                    EngineHost.PressKey(KeyCode.Space);
                    EngineHost.PressMouse(0);
                    Run(1);
                    break;
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    Run(5);
                    break;
                case "click":
                    Click(arg);
                    Run(5);
                    break;
                case "wait":
                    Run((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Frame));
                    break;
                case "pause":
                    EngineHost.SendApplicationFocus(false);
                    EngineHost.SendApplicationPause(true);
                    Run(5);
                    break;
                case "resume":
                    EngineHost.SendApplicationPause(false);
                    EngineHost.SendApplicationFocus(true);
                    Run(5);
                    break;
                case "screen":
                    Screen();
                    break;
                case "quit":
                    EngineHost.SendApplicationQuit();
                    Quit = true;
                    break;
                default:
                    EngineHost.Print("unknown command: " + parts[0] + " (tap, back, click NAME, wait SECONDS, pause, resume, screen, quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            EngineHost.Print("error: " + e);
        }
    }

    void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>()
            .FirstOrDefault(b => b.name == name && b.isActiveAndEnabled && b.IsInteractable());
        if (button == null)
            EngineHost.Print("error: no active button " + name);
        else
            button.onClick.Invoke();
    }

    void Screen()
    {
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        EngineHost.Print("scenes: " + string.Join(", ", scenes));
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled)
            .Select(b => b.IsInteractable() ? b.name : b.name + " (off)");
        EngineHost.Print("buttons: " + string.Join(", ", buttons));
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled))
            EngineHost.Print("text " + t.name + ": " + t.text);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<CustomFontText>().Where(t => t.isActiveAndEnabled && t.prop != null))
            EngineHost.Print("text " + t.name + ": " + t.prop.textValue);
    }
}
