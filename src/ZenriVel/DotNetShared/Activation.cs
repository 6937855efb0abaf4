namespace ZenriVel.DotNetShared;

/// <summary>Feature levels of a licence, lowest first; callers compare them.</summary>
public enum EnumFeatureLevel
{
    NotActivated,
    LessThanBasic,
    Basic,
    Elite,
    EliteRestricted,
    XMas,
}

/// <summary>Super Star approval levels of a licence, lowest first; callers compare them.</summary>
public enum EnumSuperStarFeatureLevel
{
    NotApprovedSuperStar,
    TestOnly,
    TwentyTwentyTwo,
    TwentyTwentyFour,
    TwentyTwentyFive,
    TwentyTwentySix,
    TwentyTwentyEightBeta,
    TwentyTwentyEight,
    TwentyTwentyEightApproved,
    TwentyTwentyNineBeta,
    TwentyTwentyNine,
}

public static class AssemblyConstants
{
    // The beta window ended on the BETEND date that Activation looks for; no beta runs now.
    public static readonly DateTime BetaEndDate = new(2024, 2, 1);
    public static readonly DateTime BetaStartDate = BetaEndDate;
}

/// <summary>The licence state of this computer, as the programs read it.</summary>
public interface IActivation
{
    string FeatureLevelName { get; }
    string LicenseName { get; }
    string LicenseKey { get; }
    bool IsActivated { get; }
    int MaxTracks { get; }
    int MaxTimingGrids { get; }
    bool EncryptSaveFiles { get; }
    bool SupportsDMXIntensity { get; }
    bool SupportsShellCommands { get; }
    bool SupportsCreatingProtectedSequences { get; }
    bool SupportsNetworkExport { get; }
    bool SupportsSubsequence { get; }
    bool SupportsShowBackgroundSequences { get; }
    bool SupportsShowStartSequences { get; }
    bool SupportsShowEndSequences { get; }
    bool SupportsShowInteractiveGroups { get; }
    bool SupportsShowOnDemand { get; }
    bool SupportsLiveShows { get; }
    bool SupportsIntensityBlobs { get; }
    EnumFeatureLevel FeatureLevel { get; }
    EnumSuperStarFeatureLevel SuperStarFeatureLevel { get; }
    string ComputerID { get; }
    int ActivationIssue { get; }
    bool ThisComputerMatchesId(string compId);
    void ActivateRALLEREX(string authToken, string licenseName, string licenseKey);
    void ActivateRALLEREXOffline(string offlineAuthKey, string licenseName, string licenseKey);
    string? OfflineRegistrationKey(string licenseName, string licenseKey);
}

/// <summary>The program's activation, set once at start.</summary>
public static class RALLEREXActivation
{
    public static IActivation Instance { get; set; } = null!;
}
