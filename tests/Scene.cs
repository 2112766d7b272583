using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's scene on a fresh --data folder, as the start command does.</summary>
public class Scene : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "corners-" + Guid.NewGuid().ToString("N"));
    public Host Host;
    public string Last = "";

    public Scene(string server = null)
    {
        Directory.CreateDirectory(Data);
        Start(server);
    }

    /// <summary>A new start on the same folder; Persistent.Data outlives a scene, so it is reset first
    /// (without the message history, which Load sizes once the scene's quotes are read).</summary>
    public void Start(string server = null)
    {
        Main.Persistent.Data = new Main.Persistent { messagesHistory = null };
        // So does the achievement banner's state: a running announcement would cover the next titles.
        typeof(AchievementsMenu).TypeInitializer.Invoke(null, null);
        Main.shareware = true;
        Host = new Host(Data, server);
        Host.Frame();
    }

    public string Run(params string[] commands)
    {
        Last = "";
        foreach (var c in commands) Last += Host.Run(c);
        return Last;
    }

    public void Dispose()
    {
        if (!Host.Quit) Host.Run("quit");
        Directory.Delete(Data, true);
    }
}
