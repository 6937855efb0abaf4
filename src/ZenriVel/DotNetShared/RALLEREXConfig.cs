using Newtonsoft.Json;

namespace ZenriVel.DotNetShared;

/// <summary>The program's configuration, read from RALLEREXConfig.json beside the library.</summary>
public class RALLEREXConfig
{
    public string? MailjetApiKey { get; set; }
    public string? MailjetSecretKey { get; set; }
    public string? CrashReportFromEmail { get; set; }
    public string? CrashReportFromName { get; set; }
    public string? CrashReportToEmail { get; set; }
    public string? CrashReportToName { get; set; }

    public static string ConfigFile => Path.Combine(Path.GetDirectoryName(typeof(RALLEREXConfig).Assembly.Location)!, "RALLEREXConfig.json");

    /// <summary>The configuration; null when its file is missing.</summary>
    public static RALLEREXConfig? LoadConfig() =>
        File.Exists(ConfigFile) ? JsonConvert.DeserializeObject<RALLEREXConfig>(File.ReadAllText(ConfigFile)) : null;
}
