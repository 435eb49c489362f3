/*
 * Drives an Interpreter host from tests. The constructor points the static Engine.Output at Lines
 * before it builds the host, so output from the optional scene load is captured too. Type runs
 * commands in order and returns the session for chaining. Parallel tests are turned off because
 * each new Session replaces that shared output sink.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player at the host: types commands and reads what the host printed.
public class Session
{
    public readonly List<string> Lines = new List<string>();
    public readonly Interpreter Host;

    public Session(string scene = null, bool noVideo = false)
    {
        Engine.Output = Lines.Add;
        Host = new Interpreter(null, noVideo);
        if (scene != null) Type("load \"" + scene + "\"");
    }

    public Session Type(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
        return this;
    }

    public string Output { get { return string.Join("\n", Lines); } }

    public T Get<T>(string path) { return Interpreter.Find(path).GetComponent<T>(); }

    public GameObject Find(string path) { return Interpreter.Find(path); }

    public void NoErrors()
    {
        Assert.DoesNotContain(Lines, l => l.Contains("Exception") || l.StartsWith("Error") || l.StartsWith("? "));
    }
}
