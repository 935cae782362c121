using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using PlayFab;
using UnityEngine;

// Runs the example in this process as a fresh launch of the game: every static of the scripts,
// the stand-ins and the example is set back to its initial value first.
public sealed class Play
{
    private static readonly Dictionary<FieldInfo, object> launch = new Dictionary<FieldInfo, object>();
    private readonly StringWriter output = new StringWriter();

    // The statics as they are when the game is launched, read before any test runs.
    [ModuleInitializer]
    internal static void ReadLaunchValues()
    {
        foreach (Type type in new[] { typeof(Database), typeof(Engine), typeof(Program) }.SelectMany(t => t.Assembly.GetTypes()))
        {
            foreach (FieldInfo f in type.IsGenericTypeDefinition ? new FieldInfo[0] : type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    launch[f] = f.GetValue(null);
                }
            }
        }
    }

    public Play(params string[] args)
    {
        foreach (var (f, value) in launch)
        {
            f.SetValue(null, value is IEnumerable && !(value is string) ? Activator.CreateInstance(value.GetType()) : value);
        }
        Program.Start(args, output);
    }

    public static string NewTitle() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    public static PlayFabTitle.Player Server => PlayFabTitle.Players.Single();

    // Feeds input lines; returns what the game printed meanwhile.
    public string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Program.Command(line);
        }
        NoExceptions();
        return output.ToString().Substring(from);
    }

    // Runs frames until the condition holds; false when it never did.
    public bool Until(Func<bool> condition, int frames = 600)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Engine.RunFrame();
        }
        NoExceptions();
        return condition();
    }

    // Signs in and waits until the Main scene runs.
    public static Play MainScreen(params string[] args)
    {
        var play = new Play(args.Length > 0 ? args : new[] { "--account", "alice", "--seed", "1" });
        Assert(play.Until(() => Engine.Scene == GameConstants.SCENE_MAIN));
        play.Run("frames 1");
        return play;
    }

    // A player who played before: the first run made the account, then the saved player is changed.
    public static Play Returning(Action<PlayFabTitle.Player> change)
    {
        string title = NewTitle();
        MainScreen("--account", "alice", "--title", title, "--seed", "1");
        var options = new JsonSerializerOptions { IncludeFields = true };
        var players = JsonSerializer.Deserialize<List<PlayFabTitle.Player>>(File.ReadAllText(title), options);
        change(players[0]);
        File.WriteAllText(title, JsonSerializer.Serialize(players, options));
        return MainScreen("--account", "alice", "--title", title, "--seed", "2");
    }

    public string[] Show() => Run("show").Split(Environment.NewLine);

    // An object by name, or by "parent/name".
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        return Engine.Objects.First(o => o.name == names[^1] && (names.Length == 1 || o.transform.parent?.name == names[0]));
    }

    public static T Find<T>(string name) => Find(name).GetComponent<T>();

    public static int ActiveCount(string name) => Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);

    // The engine goes on past a script's exception, as Unity does; a test does not.
    private void NoExceptions() => Xunit.Assert.DoesNotContain("Exception in ", output.ToString());

    private static void Assert(bool condition) => Xunit.Assert.True(condition, "the game did not get there");
}
