using Microsoft.Extensions.Logging;
using NReco.Logging.File;

namespace ZenriVel.DotNetShared;

/// <summary>
/// The program's file logging: loggers that write to RALLEREX_yyyyMMdd.log in the log folder.
/// </summary>
public class RALLEREXLogFactory
{
    private readonly string logFolder;
    private readonly FileLoggerProvider provider;

    public RALLEREXLogFactory(string logFolder)
    {
        this.logFolder = logFolder;
        Directory.CreateDirectory(logFolder);
        provider = new FileLoggerProvider(Path.Combine(logFolder, $"RALLEREX_{DateTime.Now:yyyyMMdd}.log"), true);
        LogFactory = new LoggerFactory(new[] { provider });
    }

    public ILoggerFactory LogFactory { get; }

    /// <summary>Writes what is queued and closes the log file.</summary>
    public void Close() => provider.Dispose();

    /// <summary>The path of the newest log file; null when there is none.</summary>
    public string? GetNewestLogfile() =>
        new DirectoryInfo(logFolder).GetFiles("*.log").OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()?.FullName;
}
