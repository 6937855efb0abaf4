using System.Management;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls;

[System.Reflection.Obfuscation(Exclude = false, Feature = "preset(maximum)")]
public class WinSystemInfo : ISystemInfo
{
    public WinSystemInfo()
    {
        CpuName = string.Empty; 
        OsName = string.Empty; 
        OsArchitecture = string.Empty;
        OsVersion = string.Empty; 
        GraphicsDesc = new List<string>();
        
        AppBits = IntPtr.Size * 8;
        
        // get cpu description
        try
        {
            var cpuInformation = (from ManagementObject mObj in new ManagementObjectSearcher("select Name from Win32_Processor").Get() select mObj).First();
            CpuName = CleanWMIName((string)cpuInformation["Name"]);
        }
        catch(Exception)
        {
            // ignored   
        }
        
        try
        {
            var osInformation = (from ManagementObject mObj in new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get() select mObj).First();
            OsName = ((string)osInformation["Caption"]).Trim();    
        }
        catch(Exception)
        {
            // ignored   
        }

        try
        {
            var osArchInformation = (from ManagementObject mObj in new ManagementObjectSearcher("SELECT OSArchitecture FROM Win32_OperatingSystem").Get() select mObj).First();
            OsArchitecture = (string)osArchInformation["OSArchitecture"];
        }
        catch(Exception)
        {
            // ignored   
        }
        
        try
        {
            var osVerInformation = (from ManagementObject mObj in new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem").Get() select mObj).First();
            OsVersion = (string)osVerInformation["Version"];
        }
        catch(Exception)
        {
            // ignored   
        }
        
        // get graphics description
        try
        {
            var mo = new ManagementObjectSearcher("SELECT Name FROM Win32_VideoController");
            foreach (var o in mo.Get().OfType<ManagementObject>())
            {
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

    private static string CleanWMIName(string name)
    {
        if(string.IsNullOrEmpty(name))
            return string.Empty;
        return name
            .Replace("(R)", "™")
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
