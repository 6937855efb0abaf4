/*
 * Reads and writes per-user settings under HKEY_CURRENT_USER for the application. Static helpers
 * build key paths by joining a base key and subkey names with backslashes, and they read or write
 * typed values: integers as DWORDs, booleans as 1 or 0, doubles and strings as strings. An
 * instance loads its settings once in the constructor and caches them. Its property setters write
 * through to the registry only when the value actually changes. SaveWaveColors writes the same
 * color subkey that the constructor reads.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Microsoft.Win32;

using ZenriVel.DotNetShared;


namespace ZenriVel.CommonControls;

public class RALLEREXRegistry : INotifyPropertyChanged, ISettings
{
    public event PropertyChangedEventHandler? PropertyChanged;

    private bool d_forcePostInstallUpdate;
    private TelemetryOptions d_telemetryOption;
    private SkiaSharp.SKColor d_defaultCustomBulbColor;
    private MotionRowOrder d_motionRowOrder;


    #region Properties

    /// <summary>
    /// Prepended to the stored network id to form NetworkKey.
    /// </summary>
    public const string NetworkKeyPrefix = "Network";

    public SkiaSharp.SKColor CustomBackColor { get; private set; }
    public SkiaSharp.SKColor CustomForeColor { get; private set; }
    public SkiaSharp.SKColor CustomMarkerColor { get; private set; }
    /// <summary>
    /// Stored as a 32-bit ARGB integer; unlike MotionRowOrder, changing it raises no
    /// PropertyChanged.
    /// </summary>
    public SkiaSharp.SKColor DefaultCustomBulbColor
    {
        get => d_defaultCustomBulbColor;
        set
        {
            if (d_defaultCustomBulbColor != value)
            {
                d_defaultCustomBulbColor = value;
                SetIntegerValue(SEKeyName(Constants.SEColorKey), Constants.CustomBulbColorKey, ColorUtils.ToArgb32(value));
            }
        }
    }
    /// <summary>
    /// Stored as its integer value; the only property here that raises PropertyChanged.
    /// </summary>
    public MotionRowOrder MotionRowOrder
    {
        get => d_motionRowOrder;
        set
        {
            if (d_motionRowOrder != value)
            {
                d_motionRowOrder = value;
                SetIntegerValue(SEKeyName(Constants.MotionKey), Constants.RowOrderKey, (int)value);
                OnPropertyChanged(nameof(MotionRowOrder));
            }
        }
    }

    public bool ForcePostInstallUpdate
    {
        get => d_forcePostInstallUpdate;
        set
        {
            if (d_forcePostInstallUpdate != value)
            {
                d_forcePostInstallUpdate = value;
                SetBooleanValue(SharedKeyName, Constants.ForcePostInstallUpdateKey, value);
            }
        }
    }

    public string SpectrogramColorScheme { get; private set; }

    public TelemetryOptions TelemetryOption
    {
        get => d_telemetryOption;
        set
        {
            if (d_telemetryOption != value)
            {
                d_telemetryOption = value;
                SetIntegerValue(SharedKeyName, VisualControls.TelemetryOptionKey, (int)value);
            }
        }
    }
    public bool UseSpectrogramColors { get; private set; }


    /// <summary>
    /// Read from the registry on each access: a stored id "7" gives "Network7", and a missing or
    /// empty id gives an empty string.
    /// </summary>
    public static string NetworkKey
    {
        get
        {
            var key = string.Empty;

            string subKeyName = SharedSubKeyName(Constants.NetworkSubKey);
            string? net = GetStringValue(subKeyName, Constants.NetworkIdKey);

            if ( !string.IsNullOrEmpty( net ) )
                key = NetworkKeyPrefix + net;

            return key;
        }
    }

    /// <summary>
    /// Base key joined with VisualControls.KeyName; used for the boolean, telemetry and directory
    /// settings.
    /// </summary>
    public static string SharedKeyName => RALLEREXKeyName(VisualControls.KeyName);

    private static string RALLEREXColorSubKeyName => SEKeyName(Constants.WaveColorKey);

    #endregion Properties


    #region Constructor


    /// <summary>
    /// Each setting starts at a default and is overwritten by the stored value when one exists. The
    /// enum values are checked with Enum.IsDefined, so a stored integer outside the enum leaves the
    /// default: Ascending for row order, and the zero value for telemetry.
    /// </summary>
    public RALLEREXRegistry()
    {
        d_motionRowOrder = MotionRowOrder.Ascending;

        SpectrogramColorScheme = "";

        // When the value is missing, -128 is passed through ColorUtils.FromArgb as the fallback.
        d_defaultCustomBulbColor = ColorUtils.FromArgb(GetIntegerValue(SEKeyName(Constants.SEColorKey), Constants.CustomBulbColorKey, -128));
        d_forcePostInstallUpdate = GetBooleanValue(SharedKeyName, Constants.ForcePostInstallUpdateKey, defaultValue: false);

        var rowOrder = GetIntegerValue(SEKeyName(Constants.MotionKey), Constants.RowOrderKey, 0);
        if (Enum.IsDefined(typeof(MotionRowOrder), rowOrder))
            d_motionRowOrder = (MotionRowOrder)rowOrder;

        var telemetryOption = GetIntegerValue(SharedKeyName, VisualControls.TelemetryOptionKey, 0);
        if (Enum.IsDefined(typeof(TelemetryOptions), telemetryOption))
            d_telemetryOption = (TelemetryOptions)telemetryOption;

        CustomBackColor = SkiaSharp.SKColors.White;
        CustomForeColor = SkiaSharp.SKColors.Blue;
        CustomMarkerColor = SkiaSharp.SKColors.Black;

        UseSpectrogramColors = false;

        using RegistryKey? sharedColorKey = Registry.CurrentUser.OpenSubKey(RALLEREXColorSubKeyName);

        if ( sharedColorKey != null )
        {
            // The (int?) cast throws InvalidCastException if the value is stored as anything other
            // than a DWORD.
            int foreColor = (int?)sharedColorKey.GetValue(Constants.ForeColorKey)  ?? 0xFF0000;
            CustomForeColor = ColorUtils.FromS4Color( foreColor );

            int backColor = (int?)sharedColorKey.GetValue(Constants.BackColorKey)  ?? 0xFFFFFF;
            CustomBackColor = ColorUtils.FromS4Color( backColor );

            int markColor = (int?)sharedColorKey.GetValue(Constants.MarkColorKey)  ?? 0;
            CustomMarkerColor = ColorUtils.FromS4Color( markColor );

            int useSpec = (int?)sharedColorKey.GetValue(Constants.UseSpecColorKey) ?? 0;
            UseSpectrogramColors = useSpec != 0;
            SpectrogramColorScheme = (string?)sharedColorKey.GetValue(Constants.SpecColorKey) ?? "";
        }
    }
    #endregion Constructor


    #region Member Methods

    /// <summary>
    /// Creates a new upper-case GUID string used as a network identifier
    /// </summary>
    public static string CreateNewNetworkGuid()
    {
        return Guid.NewGuid().ToString("D").ToUpperInvariant();
    }

    /// <summary>
    /// Stored as an integer, so any nonzero value reads as true.
    /// </summary>
    public static bool GetBooleanValue(string subkey, string name, bool defaultValue = false)
    {
        return GetIntegerValue(subkey, name, defaultValue ? 1 : 0) != 0;
    }

    public static string GetDirectory(string dircode)
    {
        return GetStringValue(SharedKeyName, dircode);
    }

    public static double GetDoubleValue(string subkey, string name, double defaultValue = 0.0 )
    {
        double myDoubleValue = defaultValue;

        using RegistryKey? key = Registry.CurrentUser.OpenSubKey( subkey );

        // Check to see if the subkey does not exist, therefore causing a null pointer when being accessed
        if ( key != null )
        {
            // Now get doubleValue with object or the default value if the object doesn't exist
            myDoubleValue = Convert.ToDouble( key.GetValue( name, defaultValue ) );
        }

        return myDoubleValue;
    }

    public static int GetIntegerValue(string subkey, string name, int defaultValue = 0)
    {
        using RegistryKey? theKey = Registry.CurrentUser.OpenSubKey( subkey );

        return GetIntegerValue( theKey, name, defaultValue );
    }

    /// <summary>
    /// A null key or a missing value returns defaultValue; a value of a non-integer type throws
    /// InvalidCastException from the cast.
    /// </summary>
    public static int GetIntegerValue(RegistryKey? registryKey, string name, int defaultValue = 0)
    {
        return (int?)registryKey?.GetValue(name) ?? defaultValue;
    }

    /// <summary>
    /// Returns null when the key or the value is missing, or when the value is not a string.
    /// </summary>
    public static string? GetStringValue(string subkey, string name)
    {
        string? value = null;

        using RegistryKey? key = Registry.CurrentUser?.OpenSubKey( subkey );

        if ( key != null )
        {
            value = key.GetValue(name) as string;
        }

        return value;
    }

    /// <summary>
    /// "Foo" yields the base key followed by "\Foo"; a null or empty keyName yields the base key
    /// alone.
    /// </summary>
    public static string RALLEREXKeyName(string? keyName)
    {
        var key = Constants.RALLEREXBaseKeyName;

        if (!string.IsNullOrEmpty(keyName))
            key += @"\" + keyName;

        return key;
    }

    public static string NetPrefKeyName(string keyName)
    {
        string key = RALLEREXKeyName(Constants.NetworkPrefKey);

        if ( !string.IsNullOrEmpty( keyName ) )
            key += @"\" + keyName;

        return key;
    }

    /// <summary>
    /// Always appends a backslash, so a null or empty keyName leaves a trailing separator.
    /// </summary>
    public static string SEKeyName(string? keyName)
    {
        return RALLEREXKeyName(Constants.SequenceEditorKey) + @"\" + keyName;
    }

    /// <summary>
    /// Written as 1 or 0 so that GetBooleanValue reads it back.
    /// </summary>
    public static void SetBooleanValue(string subkey, string name, bool value)
    {
        SetIntegerValue(subkey, name, value ? 1 : 0);
    }

    /// <summary>
    /// CreateSubKey opens the key or creates it. A double is stored through its string form, which
    /// GetDoubleValue parses again.
    /// </summary>
    public static void SetDoubleValue(string subkey, string name, double value)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey( subkey );

        key.SetValue( name, value );
    }

    /// <summary>
    /// An int is stored as a DWORD, matching the (int?) cast in GetIntegerValue.
    /// </summary>
    public static void SetIntegerValue(string subkey, string name, int value)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey( subkey );

        key.SetValue( name, value );
    }

    public static void SetStringValue(string subkey, string name, string value)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey(subkey);

        key.SetValue(name, value);
    }

    public static string SharedSubKeyName(string keyName)
    {
        return SharedKeyName + @"\" + keyName;
    }

    public static string StoreKeyName(string keyName)
    {
        return RALLEREXKeyName("Store") + @"\" + keyName;
    }

    public static string TrayKeyName(string keyName)
    {
        var key = RALLEREXKeyName(Constants.TrayPrefKey);

        if ( !string.IsNullOrEmpty( keyName ) )
            key += @"\" + keyName;

        return key;
    }

    /// <summary>
    /// Updates the cached properties first, then writes them to the color subkey the constructor
    /// reads, creating that subkey if needed. A null scheme becomes an empty string in both places,
    /// and no PropertyChanged is raised.
    /// </summary>
    public void SaveWaveColors(
        SkiaSharp.SKColor foreColor,
        SkiaSharp.SKColor backColor,
        SkiaSharp.SKColor markerColor,
        bool useSpecColors,
        string? specColorScheme )
    {
        CustomForeColor = foreColor;
        CustomBackColor = backColor;
        CustomMarkerColor = markerColor;
        UseSpectrogramColors = useSpecColors;
        SpectrogramColorScheme = specColorScheme ?? string.Empty;

        using RegistryKey sharedColorKey = Registry.CurrentUser.CreateSubKey(RALLEREXColorSubKeyName);

        sharedColorKey!.SetValue(Constants.ForeColorKey, ColorUtils.ToS4Color(foreColor));
        sharedColorKey.SetValue(Constants.BackColorKey, ColorUtils.ToS4Color(backColor));
        sharedColorKey.SetValue(Constants.MarkColorKey, ColorUtils.ToS4Color(markerColor));
        sharedColorKey.SetValue(Constants.UseSpecColorKey, useSpecColors ? 1 : 0);
        sharedColorKey.SetValue(Constants.SpecColorKey, specColorScheme ?? string.Empty);
    }

    /// <summary>
    /// Three ids map to fixed names. Any other id uses its enum name with every "Path" removed,
    /// plus "\Directory", so a member named XPath becomes "X\Directory".
    /// </summary>
    internal static string GetRegistryKey( PathIds pathId )
    {
        string path;
        switch ( pathId )
        {
            case PathIds.LocalApplicationData:
                path = "AppDataLocal";
                break;

            case PathIds.LocalLow:
                path = "AppDataLow";
                break;

            case PathIds.Roaming:
                path = "AppDataRoaming";
                break;

            default:
                path = pathId.ToString().Replace("Path", null) + @"\Directory";
                break;
        }

        return path;
    }
    #endregion Member Methods


    #region Event Publishers

    /// <summary>
    /// CallerMemberName fills in the name of the calling property when none is passed.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion Event Publishers
}
