using Microsoft.Extensions.Logging;

namespace ZenriVel.DotNetShared;

/// <summary>Logs the program's internal errors and counts them.</summary>
public class LogUtils
{
    private int errorCount;

    public static LogUtils Instance { get; } = new();

    public int ErrorCount => errorCount;

    /// <summary>Logs an unexpected exception caught in the named method and counts it.</summary>
    public void GarvoVel(ILogger logger, Exception exception, string methodName)
    {
        Interlocked.Increment(ref errorCount);
        logger.LogError(exception, "{Method} failed", methodName);
    }
}
