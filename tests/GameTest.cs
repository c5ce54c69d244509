using System;
using System.IO;
using System.Linq;
using Torronor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a reset world with the example's scenes and ad server, one test at a time,
/// and reads what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly AdServer Server = StartServer();
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        EngineHost.Reset();
        TorronorPopupExit.IsShow = TorronorPopupUpdate.IsShow = false;
        InAppManager.SetPaid(false);
        Scenes.ServeAds(Server);
        Scenes.Register(Server);
        Console.SetOut(output);
    }

    private static AdServer StartServer()
    {
        var server = new AdServer();
        server.Start();
        return server;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Output { get { return output.ToString(); } }

    protected int Count(string text)
    {
        return Output.Split('\n').Count(line => line.Contains(text));
    }

    protected static void Load(string scene)
    {
        EngineHost.LoadScene(scene);
        EngineHost.Run(0);
    }

    /// <summary>
    /// The game scene of that world and level, as a click on the map opens it.
    /// </summary>
    protected static void Play(int world, int level)
    {
        GameSharedPref.SetCurrentLevel(world, level);
        Load(Scenes.Game);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void Send(string name, string method, object value = null)
    {
        GameObject.Find(name).SendMessage(method, value);
        EngineHost.Run(0);
    }
}
