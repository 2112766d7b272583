using System;
using System.IO;
using System.Reflection;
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

    /// <summary>A new start on the same folder; Persistent.Data and the achievement banner's statics
    /// outlive a scene, so they are reset first.</summary>
    public void Start(string server = null)
    {
        Main.Persistent.Data = new Main.Persistent();
        foreach (var f in typeof(AchievementsMenu).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, f.GetValue(null) is bool[] b ? new bool[b.Length] : f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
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
