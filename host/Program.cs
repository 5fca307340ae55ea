using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The Unity player's part: points the engine at Assets/ and a writable folder, creates the first scene's
/// object (or the ad demo), then runs the commands read from standard input.
/// </summary>
public static class Host
{
    public const float Frame = 1f / 30f;

    public static void Main(string[] args)
    {
        string writable = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LineGame");
        StandIn.SetFolders(FindAssets(), writable);
        if (Array.IndexOf(args, "addemo") >= 0)
            StartAdDemo();
        else
            Boot(Array.IndexOf(args, "testpanel") >= 0);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        StandIn.Quit();
    }

    /// <summary>The Assets folder beside the build, found upwards from the program.</summary>
    public static string FindAssets()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets")))
            dir = dir.Parent;
        return Path.Combine(dir.FullName, "Assets");
    }

    /// <summary>The first scene: one object with GameFrameworkImpl and ErrorCatch; isShowDebugPanel is set as
    /// the scene's inspector would, before the object wakes.</summary>
    public static void Boot(bool showDebugPanel)
    {
        GameObject boot = new GameObject("GameFramework");
        boot.SetActive(false);
        boot.AddComponent<LorviVo.GameFrameworkImpl>().isShowDebugPanel = showDebugPanel;
        boot.AddComponent<ErrorCatch>();
        boot.SetActive(true);
        StandIn.Step(Frame);
    }

    public static void StartAdDemo()
    {
        string path = "assets/bundle/prefabs/addemo.prefab";
        AssetBundle bundle = AssetBundle.LoadFromFile(AB.AbUtility.abWritablePath + "assets.bundle.prefabs.addemo.prefab.ab");
        UnityEngine.Object.Instantiate(bundle.LoadAsset<GameObject>(path));
        StandIn.Step(Frame);
    }

    /// <summary>The nth button whose name or label reads the text, for buttons that share a name or a label (the
    /// test panel's).</summary>
    static Transform FindByLabel(string label, int nth)
    {
        foreach (UnityEngine.UI.Button button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
        {
            UnityEngine.UI.Text text = button.GetComponentInChildren<UnityEngine.UI.Text>();
            if ((button.name == label || text != null && text.text == label) && --nth == 0)
                return button.transform;
        }
        return null;
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap":
            case "press":
            case "release":
                string[] nth = arg.Split('#');
                Transform target = nth.Length > 1 ? FindByLabel(nth[0], int.Parse(nth[1])) : StandIn.FindActive(arg) ?? FindByLabel(arg, 1);
                if (target == null)
                {
                    Console.WriteLine("no active object " + arg);
                    break;
                }
                if (words[0] == "tap")
                    StandIn.Tap(target.gameObject);
                else if (words[0] == "press")
                    StandIn.Press(target.gameObject);
                else
                    StandIn.Release(target.gameObject);
                StandIn.Step(Frame);
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / Frame); i > 0; i--)
                    StandIn.Step(Frame);
                break;
            case "send":
                string[] parts = arg.Split(' ');
                com.unity3d.player.UnityPlayer.UnitySendMessage(parts[0], parts[1], parts.Length > 2 ? parts[2] : "");
                StandIn.Step(Frame);
                break;
            case "show":
                foreach (string shown in StandIn.Describe())
                    Console.WriteLine(shown);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: tap NAME, press NAME, release NAME, wait SECONDS, send OBJECT METHOD ARG, show, quit");
                break;
        }
        return true;
    }
}
