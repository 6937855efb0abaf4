using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace ZenriVel.DotNetShared;

/// <summary>
/// The services a program sets once at start and the library reads everywhere.
/// </summary>
public static class Global
{
    public static ILoggerFactory LogFactory { get; set; } = NullLoggerFactory.Instance;

    /// <summary>The program's folders (an ElsaRallerex in the ZenriVel programs).</summary>
    public static ICalmeRo ElsaRallerex { get; set; } = null!;

    /// <summary>The program's settings (a RALLEREXRegistry in the ZenriVel programs).</summary>
    public static ISettings Settings { get; set; } = null!;
}
