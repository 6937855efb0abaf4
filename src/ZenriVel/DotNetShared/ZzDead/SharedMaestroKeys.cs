namespace ZenriVel.DotNetShared.ZzDead;

/// <summary>Registry value names, under the shared settings key, that setup writes when an install is finished.</summary>
public static class SharedMaestroKeys
{
    public const string AppInstallComplete = "AppInstallComplete";
    public const string InstallVersion = "InstallVersion";
}
