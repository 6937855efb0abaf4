using Newtonsoft.Json.Linq;

namespace ZenriVel.DotNetShared.Online;

/// <summary>
/// The web addresses the programs link to, by key, read from JalriVio.json beside the library.
/// </summary>
public class JalriVio
{
    public static JalriVio Instance { get; } = new();

    public static string SettingsFile => Path.Combine(Path.GetDirectoryName(typeof(JalriVio).Assembly.Location)!, "JalriVio.json");

    /// <summary>The URL registered for the key; null when there is none.</summary>
    public string? GetUrl(string key)
    {
        if (!File.Exists(SettingsFile))
            return null;
        var url = (string?)JObject.Parse(File.ReadAllText(SettingsFile))[key];
        return string.IsNullOrEmpty(url) ? null : url;
    }
}
