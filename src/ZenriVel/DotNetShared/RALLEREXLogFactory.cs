using Microsoft.Extensions.Logging;
using NReco.Logging.File;

namespace ZenriVel.DotNetShared;

/// <summary>
/// The program's file logging: loggers that write to RALLEREX_yyyyMMdd.log in the log folder.
/// </summary>
public class RALLEREXLogFactory
{
    private readonly string logFolder;
    private readonly ReopeningFileProvider provider;

    public RALLEREXLogFactory(string logFolder)
    {
        this.logFolder = logFolder;
        Directory.CreateDirectory(logFolder);
        provider = new ReopeningFileProvider(Path.Combine(logFolder, $"RALLEREX_{DateTime.Now:yyyyMMdd}.log"));
        LogFactory = new LoggerFactory(new ILoggerProvider[] { provider });
    }

    public ILoggerFactory LogFactory { get; }

    /// <summary>Writes what is queued and closes the log file; the next entry opens it again.</summary>
    public void Close() => provider.CloseFile();

    /// <summary>The path of the newest log file; null when there is none.</summary>
    public string? GetNewestLogfile() =>
        new DirectoryInfo(logFolder).GetFiles("*.log").OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()?.FullName;

    /// <summary>Hands out loggers that write through the open file provider, opening one (appending) when there is none.</summary>
    private sealed class ReopeningFileProvider : ILoggerProvider
    {
        private readonly string path;
        private FileLoggerProvider? file;

        public ReopeningFileProvider(string path) => this.path = path;

        public ILogger CreateLogger(string categoryName) => new FileLogger(this, categoryName);

        public void CloseFile()
        {
            lock (this)
            {
                file?.Dispose();
                file = null;
            }
        }

        public void Dispose() => CloseFile();

        private sealed class FileLogger : ILogger
        {
            private readonly ReopeningFileProvider owner;
            private readonly string categoryName;

            public FileLogger(ReopeningFileProvider owner, string categoryName)
            {
                this.owner = owner;
                this.categoryName = categoryName;
            }

            public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
            {
                lock (owner)
                    (owner.file ??= new FileLoggerProvider(owner.path, true)).CreateLogger(categoryName).Log(logLevel, eventId, state, exception, formatter);
            }
        }
    }
}
