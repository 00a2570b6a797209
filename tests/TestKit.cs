using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: builds GameObjects as a scene would (inspector fields set before
/// Awake), starts the game server stand-in once, and resets the world before each test.
/// </summary>
public abstract class GameTest
{
    static string proxy;
    static GameServerStore store;

    protected GameTest()
    {
        Host.Reset();
        // Every request the scripts make (pictures too) stays on this machine.
        StartServer();
        Environment.SetEnvironmentVariable("FB_SIGNED_IN_USER", null);
        FacebookManager.player = null;
        FacebookManager.email = string.Empty;
    }

    /// <summary>Starts the game server stand-in on this machine, points WWW's proxy at it and hands
    /// back what it keeps.</summary>
    protected static GameServerStore StartServer()
    {
        if (proxy == null)
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            proxy = "http://127.0.0.1:" + port;
            store = GameServerProgram.Start(proxy).Services.GetRequiredService<GameServerStore>();
        }
        Environment.SetEnvironmentVariable("GAME_WWW_PROXY", proxy);
        Environment.SetEnvironmentVariable("GAME_WWW_CA", GameServerProgram.CertificateFile);
        return store;
    }

    protected static void SignIn(string id, string firstName)
    {
        Environment.SetEnvironmentVariable("FB_SIGNED_IN_USER", id + "|" + firstName + "|");
    }

    /// <summary>What run writes to the console, where the engine's log goes.</summary>
    protected static string Logged(Action run)
    {
        var log = new System.IO.StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(new System.IO.StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }
        return log.ToString();
    }

    /// <summary>A new active GameObject, under parent when given.</summary>
    protected static GameObject Go(string name = "go", GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A new GameObject, inactive.</summary>
    protected static GameObject Off(string name, GameObject parent = null) { var g = Go(name, parent); g.SetActive(false); return g; }

    /// <summary>n new active GameObjects named g0, g1...</summary>
    protected static GameObject[] Gos(int n, GameObject parent = null) { return Enumerable.Range(0, n).Select(i => Go("g" + i, parent)).ToArray(); }

    /// <summary>A component on a new active GameObject (a label, a button part...).</summary>
    protected static T Part<T>(GameObject parent = null, string name = "part") where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Adds T as a scene does: the object starts inactive, setup fills the inspector fields, then
    /// activating it runs Awake and OnEnable; Start follows on the next frame.
    /// </summary>
    protected static T Build<T>(Action<T> setup, GameObject parent = null, string name = null) where T : Component
    {
        var go = Go(name ?? typeof(T).Name, parent);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }
}
