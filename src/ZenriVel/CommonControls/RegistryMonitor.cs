using Microsoft.Win32;

namespace ZenriVel.CommonControls;

/// <summary>
/// Raises RegChanged when the values or the subkeys of a registry key change. It polls the key on
/// a background thread, since Mono's registry has no change notification.
/// </summary>
public class RegistryMonitor : IDisposable
{
    private readonly RegistryHive hive;
    private readonly string subKey;
    private readonly CancellationTokenSource stop = new();

    public RegistryMonitor(RegistryHive hive, string subKey)
    {
        this.hive = hive;
        this.subKey = subKey;
    }

    public event EventHandler? RegChanged;

    /// <summary>What counts as a change: Key for subkeys, Value for values.</summary>
    public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; } = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value;

    private const int PollInterval = 100;

    public void Start()
    {
        var last = Snapshot();
        var thread = new Thread(() =>
        {
            while (!stop.Token.WaitHandle.WaitOne(PollInterval))
            {
                var now = Snapshot();
                if (now == last)
                    continue;
                last = now;
                RegChanged?.Invoke(this, EventArgs.Empty);
            }
        }) { IsBackground = true, Name = nameof(RegistryMonitor) };
        thread.Start();
    }

    private string Snapshot()
    {
        using var root = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
        using var key = root.OpenSubKey(subKey);
        if (key == null)
            return string.Empty;
        var text = new System.Text.StringBuilder();
        if (RegChangeNotifyFilter.HasFlag(RegChangeNotifyFilter.Key))
            text.AppendLine(string.Join("\n", key.GetSubKeyNames()));
        if (RegChangeNotifyFilter.HasFlag(RegChangeNotifyFilter.Value))
            foreach (var name in key.GetValueNames())
                text.Append(name).Append('=').AppendLine(Convert.ToString(key.GetValue(name)));
        return text.ToString();
    }

    public void Dispose() => stop.Cancel();
}
