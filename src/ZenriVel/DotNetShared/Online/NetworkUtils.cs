using System.Diagnostics;

namespace ZenriVel.DotNetShared.Online;

public static class NetworkUtils
{
    /// <summary>
    /// Opens the page with the system's browser; throws when none can be started. Elsewhere than
    /// on Windows the browser is started through xdg-open, since Mono's shell execute finds none.
    /// </summary>
    public static void OpenWebPage(string url)
    {
        var start = OperatingSystem.IsWindows()
            ? new ProcessStartInfo(url) { UseShellExecute = true }
            : new ProcessStartInfo("xdg-open", "\"" + url + "\"") { UseShellExecute = false };
        Process.Start(start)?.Dispose();
    }
}
