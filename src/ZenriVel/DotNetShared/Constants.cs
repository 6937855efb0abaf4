namespace ZenriVel.DotNetShared;

/// <summary>Names of the keys and values the programs keep under the current user's registry.</summary>
public static class Constants
{
    public const string RALLEREXBaseKeyName = @"Software\ZenriVel\RALLEREX";
    public const string SequenceEditorKey = "Sequence Editor";
    public const string NetworkPrefKey = "Network Preferences";
    public const string TrayPrefKey = "Control Panel";
    public const string SEColorKey = "Colors";
    public const string CustomBulbColorKey = "CustomBulbColor";
    public const string MotionKey = "Motion";
    public const string RowOrderKey = "RowOrder";
    public const string ForcePostInstallUpdateKey = "ForcePostInstallUpdate";
    public const string NetworkSubKey = "Networks";
    public const string NetworkIdKey = "CurrentNetwork";
    public const string WaveColorKey = "Wave Colors";
    public const string ForeColorKey = "ForeColor";
    public const string BackColorKey = "BackColor";
    public const string MarkColorKey = "MarkColor";
    public const string UseSpecColorKey = "UseSpectrogramColors";
    public const string SpecColorKey = "SpectrogramColorScheme";
}

/// <summary>Where the settings shared by all the programs are kept.</summary>
public static class VisualControls
{
    public const string KeyName = "Shared";
    public const string TelemetryOptionKey = "TelemetryOption";
}

public static class FileExts
{
    public const string SEQ_EXT = ".rxseq";
}

public static class FileFilters
{
    public const string SEQ_EXT_PREFIX = "RALLEREX ";
    public const string All_Files = "All Files|*.*";
}
