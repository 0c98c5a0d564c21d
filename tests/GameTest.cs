// Loads the example's scenes through the stand-in's frame loop and drives the input as a player
// would; each test class starts from a fresh host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so the constructor's steps run before each test.
/// They reset the host, send its printed lines into output and register the scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> output = new List<string>();

    protected GameTest()
    {
        Host.Reset();
        Host.Output = output.Add;
        Scenes.Register();
    }

    /// <summary>
    /// Sends output back to the console, so lines printed after the test do not land in this
    /// instance's list.
    /// </summary>
    public void Dispose() { Host.Output = Console.WriteLine; }

    // Whistler1, started and past its first frames.
    protected static void Play(int frames = 2)
    {
        Host.LoadScene("Whistler1");
        Host.Frames(frames);
    }

    protected static void Frames(int count) { Host.Frames(count); }

    /// <summary>
    /// Costs two frames of game time: one with the button held and one after its release.
    /// </summary>
    protected static void Press(string name)
    {
        Host.Hold(name);
        Host.Frame();
        Host.Release(name);
        Host.Frame();
    }

    /// <summary>
    /// The cursor moves before the button goes down, so the frame that sees the press also sees it
    /// at (x, y).
    /// </summary>
    protected static void MouseDown(float x, float y)
    {
        Host.MoveMouse(x, y);
        Host.SetMouseButton(0, true);
        Host.Frame();
    }

    protected static void MouseUp()
    {
        Host.SetMouseButton(0, false);
        Host.Frame();
    }

    protected static void Click(float x, float y)
    {
        MouseDown(x, y);
        MouseUp();
    }

    protected static void Send(string target, string message, object arg = null)
    {
        GameObject.Find(target).SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Matches the exact name over Host.SceneObjects. It gives null when nothing matches and the
    /// first hit when several do.
    /// </summary>
    protected static GameObject Find(string name) { return Host.SceneObjects().FirstOrDefault(g => g.name == name); }
    protected static GameObject Avatar { get { return selection.Instance.currentAvatar; } }
    protected static Vector3 Position(string name) { return Find(name).transform.position; }

    protected bool Printed(string text) { return output.Any(line => line.Contains(text)); }
    protected static bool Drew(string text) { return Host.Drawn.Any(d => d.text == text); }
    /// <summary>
    /// Gives the last drawn item with that text. Last throws InvalidOperationException when nothing
    /// with that text was drawn.
    /// </summary>
    protected static GUI.Drawn Drawn(string text) { return Host.Drawn.Last(d => d.text == text); }

    protected static T Field<T>(object target, string name)
    {
        // Reads a public or private instance field by reflection. A name that is not found makes
        // GetField return null, and the call then throws NullReferenceException.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
    }

    protected static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + " but was " + actual);
    }
}
