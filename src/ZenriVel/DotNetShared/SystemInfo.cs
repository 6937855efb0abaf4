namespace ZenriVel.DotNetShared;

/// <summary>What the programs report about the computer they run on.</summary>
public interface ISystemInfo
{
    int AppBits { get; }
    string CpuName { get; }
    string OsName { get; }
    string OsArchitecture { get; }
    string OsVersion { get; }
    List<string> GraphicsDesc { get; }
}
