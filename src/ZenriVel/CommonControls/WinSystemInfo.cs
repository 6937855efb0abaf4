/*
 * Gathers a description of the machine once, when the object is built, by running Windows
 * Management Instrumentation queries for the processor, the operating system and the video
 * controllers. Each query has its own try block, so a query that fails or returns no rows leaves
 * only its own property at the empty default set first. Processor and adapter names pass through
 * CleanWMIName to shorten them for display, and the results are exposed as read-only properties.
 */
using System.Management;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls;

[System.Reflection.Obfuscation(Exclude = false, Feature = "preset(maximum)")]
public class WinSystemInfo : ISystemInfo
{
    public WinSystemInfo()
    {
        // The defaults are set before any query, so every property is non-null even if every query
        // fails.
        CpuName = string.Empty; 
        OsName = string.Empty; 
        OsArchitecture = string.Empty;
        OsVersion = string.Empty; 
        GraphicsDesc = new List<string>();
        
        // IntPtr.Size is the pointer size of the process, so this is 64 in a 64-bit process and 32
        // in a 32-bit one, whatever the OS architecture is.
        AppBits = IntPtr.Size * 8;
        
        // get cpu description
        try
        {
            using var searcher = new ManagementObjectSearcher("select Name from Win32_Processor");
            using var results = searcher.Get();
            // First() takes the first processor row. On an empty result it throws, and the catch
            // leaves CpuName empty.
            using var cpuInformation = (from ManagementObject mObj in results select mObj).First();
            CpuName = CleanWMIName((string)cpuInformation["Name"]);
        }
        catch(Exception)
        {
            // ignored   
        }
        
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
            using var results = searcher.Get();
            using var osInformation = (from ManagementObject mObj in results select mObj).First();
            OsName = ((string)osInformation["Caption"]).Trim();    
        }
        catch(Exception)
        {
            // ignored   
        }

        // Caption, architecture and version each have their own query, so one failing field does
        // not clear the others.
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT OSArchitecture FROM Win32_OperatingSystem");
            using var results = searcher.Get();
            using var osArchInformation = (from ManagementObject mObj in results select mObj).First();
            OsArchitecture = (string)osArchInformation["OSArchitecture"];
        }
        catch(Exception)
        {
            // ignored   
        }
        
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem");
            using var results = searcher.Get();
            using var osVerInformation = (from ManagementObject mObj in results select mObj).First();
            OsVersion = (string)osVerInformation["Version"];
        }
        catch(Exception)
        {
            // ignored   
        }
        
        // get graphics description
        try
        {
            using var mo = new ManagementObjectSearcher("SELECT Name FROM Win32_VideoController");
            using var results = mo.Get();
            foreach (var o in results.OfType<ManagementObject>())
            {
                // Adapters whose Name is missing, not a string or blank are skipped. Every other
                // adapter adds one entry, so a machine with several adapters lists several names.
                if (o["Name"] is not string name || string.IsNullOrWhiteSpace(name))
                {
                    continue;
                }
                GraphicsDesc.Add(CleanWMIName(name!));
            }
        }
        catch(Exception)
        {
            // ignored   
        }
    }

    public int AppBits { get; }
    public string CpuName { get; }
    public string OsName { get; }
    public string OsArchitecture { get; }
    public string OsVersion { get; }
    public List<string> GraphicsDesc { get; }

    /// <summary>
    /// For example, Foo(R) Bar(TM) X1 CPU @ 3.20GHz becomes Foo® Bar™ X1, 3.20GHz. The symbol swaps
    /// come first, then the CPU word and its spaces shrink to one space, which leaves " @ " to
    /// become a comma.
    /// </summary>
    private static string CleanWMIName(string name)
    {
        if(string.IsNullOrEmpty(name))
            return string.Empty;
        return name
            .Replace("(R)", "®")
            .Replace("(C)", "©")
            .Replace("(TM)", "™")
            .Replace("(tm)", "™")
            .Replace("(Tm)", "™")
            .Replace(" 0 ", " ")
            .Replace(" CPU ", " ")
            .Replace(" @ ", ", ")
            .Trim();
    }
}
