using System;
using System.IO;
using System.Linq;
using MagmaFlow.Framework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program's scene 0 for each test and plays it through the host's commands.
/// </summary>
public abstract class Scene
{
    readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Console.SetOut(log);
        Host.Start();
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands)
    {
        int from = log.GetStringBuilder().Length;
        foreach (var command in commands)
            Host.Do(command);
        return log.ToString().Substring(from);
    }

    protected string Log => log.ToString();

    protected static GameObject Find(string name) => Engine.objects.First(g => g.name == name);

    protected static T[] Active<T>() => Engine.All<T>().ToArray();

    protected static Vector3 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);

    protected static string Point(Component c) => FormattableString.Invariant($"mouse {OnScreen(c).x} {OnScreen(c).y}");

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True((expected - actual).magnitude <= within, $"expected {expected}, got {actual}");
}
