/*
 * Persists the network preferences held by NetworkPreferences.Instance in the current user's
 * registry and reads them back. Save writes a complete configuration into a newly named key,
 * points the Networks id value at it and then prunes older copies. Load follows that id, clears
 * the in-memory networks, refills the RALLEREX and DMX entries and ends with FinishLoad.
 * StartMonitoring attaches a registry monitor to the Networks key so that value changes there call
 * Load, and Dispose detaches it, clears update listeners and saves pending changes. Export and
 * import pass a configuration between a file and the registry through the reg tool and a temporary
 * key.
 */
namespace ZenriVel.CommonControls;

using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using DotNetShared;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

#pragma warning disable CA1063
/// <summary>
/// An instance owns at most one registry monitor; Load and export are static and need none, while
/// Save and import are instance members because they detach and reattach this instance's monitor
/// handler.
/// </summary>
public class WinNetworkPrefLoader : IDisposable
{
    // Where Save writes a configuration and Load finds it again: the key
    // Shared\<NetworkKeyPrefix><id>, whose id Networks\<NetworkValueName> holds.
    private const string Networks = Constants.NetworkSubKey;
    private const string NetworkValueName = Constants.NetworkIdKey;
    private const string NetworkKeyPrefix = RALLEREXRegistry.NetworkKeyPrefix;
    private const string SaveTime = "SaveTime";
    /// <summary>
    /// The "s" pattern writes a culture-invariant sortable local time, which
    /// DeleteOldNetworkConfigs later reads back with DateTime.TryParse.
    /// </summary>
    private const string DateTimeFormatCode = "s";
    private const string CommListenerPort = "CommListenerPort";
    /// <summary>
    /// Subkey names come from these prefixes: "RALLEREX " is stripped from a network's name, and a
    /// DMX universe n gets "DMX Universe n", such as "DMX Universe 3".
    /// </summary>
    private const string NetworkRALLEREX = "RALLEREX ";
    private const string NetworkDMX = "DMX Universe ";
    private const string RALLEREXNetworkPort = "Port";
    private const string RALLEREXNetworkEnhanced = "Enhanced";
    private const string RALLEREXNetworkUseLegacy = "UseLegacy";
    private const string RALLEREXNetworkSpeedValue = "Speed";
    private const string RALLEREXNetworkComment = "Comment";
    private const string DMXTransport = "Transport";
    private const string DMXAdapter = "Adapter";
    private const string DMXAdapterProtocol = "AdapterProtocol";
    private const string DMXLANAddress = "LANAddress";
    private const string DMXLANType = "LANType";
    private const string DMXPortNumber = "PortNumber";
    private const string DMXAdjust = "AdjustArtNetUniverse";
    private const string DMXComment = "Comment";

    // The registry console tool that exports and imports keys; under Mono, the stand-in built
    // from stubs/reg beside the library.
    private const string RegPath = @"HKEY_CURRENT_USER\";
    /// <summary>
    /// Both export and import route data through this one temporary key under the shared key.
    /// </summary>
    private const string EXPORT_TEMP_KEY_NAME = "NetworkExportTemp";
    /// <summary>
    /// On Windows the bare name is resolved by the process launcher; elsewhere the tool is looked
    /// for in the application's base directory.
    /// </summary>
    public static readonly string ExePath = OperatingSystem.IsWindows() ? "reg.exe" : Path.Combine(AppContext.BaseDirectory, "reg.exe");

    private static readonly ILogger Logger = Global.LogFactory.CreateLogger<NetworkPreferences>();

    /// <summary>
    /// Null until StartMonitoring and again after StopRegistryMonitor; SetNetworkValue checks it
    /// before touching the subscription.
    /// </summary>
    private RegistryMonitor? _networkRegistryMonitor;

    /// <summary>
    ///     Creates a regitstry listener that will reload if the registry changes
    /// </summary>
    /// <returns>this type because you must use a using statement to assure it is disposed</returns>
    public static WinNetworkPrefLoader StartMonitoring()
    {
        var model = new WinNetworkPrefLoader();
        var regKey = RALLEREXRegistry.SharedSubKeyName(Networks);
        // The filter is set to value changes on the Networks key, which is where the id of the
        // current configuration is stored.
        model._networkRegistryMonitor = new RegistryMonitor(RegistryHive.CurrentUser, regKey)
        {
            RegChangeNotifyFilter = RegChangeNotifyFilter.Value
        };
        // The handler is static, so a change reloads the shared preferences singleton rather than
        // anything held by this instance.
        model._networkRegistryMonitor.RegChanged += RegistryMonitorOnRegChanged;
        model._networkRegistryMonitor.Start();

        return model;
    }

    public void StopRegistryMonitor()
    {
        // A second call, or a call on an instance that never monitored, finds the field null and
        // does nothing.
        if (_networkRegistryMonitor == null)
        {
            return;
        }

        _networkRegistryMonitor.RegChanged -= RegistryMonitorOnRegChanged;
        _networkRegistryMonitor.Dispose();
        _networkRegistryMonitor = null;
    }

    public static void Load()
    {
        Logger.LogInformation("Load() being called");

        // Clearing first means that with an empty id or a missing key, FinishLoad still runs, on
        // an empty set of networks.
        NetworkPreferences.Instance.ClearNetworks();

        var pointerKey = RALLEREXRegistry.NetworkKey;

        if (!string.IsNullOrEmpty(pointerKey))
        {
            using var readKey = Registry.CurrentUser.OpenSubKey(RALLEREXRegistry.SharedSubKeyName(pointerKey));

            if (readKey != null)
            {
                // The stored value must be a DWORD; the unboxing cast to int throws for any other
                // stored type.
                NetworkPreferences.Instance.CommListenerPort = (int)(readKey.GetValue(CommListenerPort) ?? NetworkPreferences.DefaultCommListenerPort);

                // Network 0 keeps its values directly in the configuration key; every later
                // network has its own subkey.
                LoadRallerexNetworksFromReg(readKey, NetworkPreferences.Instance.RALLEREXNetworks[0]);

                for (var i = 1; i < NetworkPreferences.Instance.RALLEREXNetworks.Length; i++)
                {
                    var current = NetworkPreferences.Instance.RALLEREXNetworks[i];
                    var name = current.Name.Replace(NetworkRALLEREX, string.Empty);
                    // A missing subkey yields null, which LoadRallerexNetworksFromReg ignores,
                    // leaving that network as cleared.
                    using var rk = readKey.OpenSubKey(name);
                    LoadRallerexNetworksFromReg(rk, current);
                }

                // Universes are numbered from 1 up to and including DmxUniverses.
                for (var univ = 1; univ <= NetworkPreferences.DmxUniverses; univ++)
                {
                    var curNet = NetworkPreferences.Instance.GetDmxNetworkInfo(univ);
                    var univForKey = NetworkDMX + univ.ToString(CultureInfo.InvariantCulture);

                    using var rk = readKey.OpenSubKey(univForKey);

                    // A universe is skipped when its subkey is absent or GetDmxNetworkInfo returns
                    // null, so it keeps its cleared state.
                    if (rk != null && curNet != null)
                    {
                        LoadDmxNetworksFromReg(rk, curNet);
                    }
                }
            }
        }

        NetworkPreferences.Instance.FinishLoad();
    }

    public void Save()
    {
        Logger.LogInformation("Save() being called");

        // Each save uses a new id, so the key the current pointer names is never overwritten; the
        // pointer moves only after the new key is fully written.
        var newGuid = RALLEREXRegistry.CreateNewNetworkGuid();

        var netSubKey = NetworkKeyPrefix + newGuid;

        using (var regKey = Registry.CurrentUser.CreateSubKey(RALLEREXRegistry.SharedSubKeyName(netSubKey)))
        {
            regKey.SetValue(SaveTime, DateTime.Now.ToString(DateTimeFormatCode));
            regKey.SetValue(CommListenerPort, NetworkPreferences.Instance.CommListenerPort);

            LoadNetworksIntoReg(regKey, NetworkPreferences.Instance.RALLEREXNetworks[0]);

            for (var i = 1; i < NetworkPreferences.Instance.RALLEREXNetworks.Length; i++)
            {
                var name = NetworkPreferences.Instance.RALLEREXNetworks[i].Name.Replace(NetworkRALLEREX, string.Empty);
                using var rk = regKey.CreateSubKey(name);
                LoadNetworksIntoReg(rk, NetworkPreferences.Instance.RALLEREXNetworks[i]);
            }

            for (var univ = 1; univ <= NetworkPreferences.DmxUniverses; univ++)
            {
                var univName = NetworkDMX + univ.ToString(CultureInfo.InvariantCulture);
                using var rk = regKey.CreateSubKey(univName);
                LoadDmxNetworksIntoReg(rk, NetworkPreferences.Instance.GetDmxNetworkInfo(univ));
            }
        }

        NetworkPreferences.Instance.IsDirty = false;

        // Switching the pointer happens after the write so a reader following the id never lands
        // on a half-written key.
        SetNetworkValue(newGuid);

        // The new key is passed in so it is excluded from pruning even though it shares the
        // prefix.
        DeleteOldNetworkConfigs(netSubKey);
    }


    public void Dispose()
    {
        // The monitor is stopped before the final save, so that save cannot lead to a reload
        // during disposal.
        StopRegistryMonitor();

        NetworkPreferences.Instance.ClearUpdateListeners();

        if (NetworkPreferences.Instance.IsDirty)
        {
            Save();
        }
    }


    private static void DeleteOldNetworkConfigs(string newKey)
    {
        // Configurations saved more than 90 minutes ago are removed: one saved two hours ago goes,
        // one saved 30 minutes ago stays.
        var lastModified = DateTime.Now.AddMinutes(-90);

        var toDelete = new List<string>();

        using (var all = Registry.CurrentUser.OpenSubKey(RALLEREXRegistry.SharedKeyName))
        {
            if (all != null)
            {
                foreach (var subKey in all.GetSubKeyNames())
                {
                    if (subKey.StartsWith(NetworkKeyPrefix, StringComparison.OrdinalIgnoreCase) && !subKey.Equals(newKey, StringComparison.OrdinalIgnoreCase))
                    {
                        // OpenSubKey without a writable flag gives read-only access, which is why
                        // names are collected here and deleted later through a key opened by
                        // CreateSubKey.
                        using var single = all.OpenSubKey(subKey);

                        if (single != null)
                        {
                            var saveTimeString = single.GetValue(SaveTime) as string;

                            // Keys with no SaveTime, or one that fails to parse, are kept.
                            if (!string.IsNullOrEmpty(saveTimeString))
                            {
                                if (DateTime.TryParse(saveTimeString, out var saveTime) &&
                                    saveTime.CompareTo(lastModified) < 0)
                                {
                                    toDelete.Add(subKey);
                                }
                            }
                        }
                    }
                }
            }
        }


        if (toDelete.Count > 0)
        {
            using var writeKey = Registry.CurrentUser.CreateSubKey(RALLEREXRegistry.SharedKeyName);

            foreach (var del in toDelete)
            {
                writeKey.DeleteSubKeyTree(del);
            }
        }
    }

    private void SetNetworkValue(string newGuid)
    {
        // Load is unsubscribed while the pointer is written and subscribed again afterwards, so
        // this write does not reach Load through this instance's monitor.
        if (_networkRegistryMonitor != null)
        {
            _networkRegistryMonitor.RegChanged -= RegistryMonitorOnRegChanged;
        }

        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(Networks), NetworkValueName, newGuid);

        if (_networkRegistryMonitor != null)
        {
            _networkRegistryMonitor.RegChanged += RegistryMonitorOnRegChanged;
        }
    }


    private static void RunRegExeCommand(string args, bool mustSucceed = true)
    {
        // Output and error streams are redirected so the console tool shows no window and its
        // error text can go into the exception.
        var commandPs = new Process { StartInfo = { FileName = ExePath, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true, Arguments = args } };

        try
        {
            commandPs.Start();
            commandPs.StandardOutput.ReadToEnd();
            var error = commandPs.StandardError.ReadToEnd();
            commandPs.WaitForExit();
            // With mustSucceed false, as for deleting a temporary key that may not exist, a
            // nonzero exit code is ignored.
            if (mustSucceed && commandPs.ExitCode != 0)
                throw new IOException($"{ExePath} {args} failed: {error}");
        }
        finally
        {
            commandPs?.Dispose();
        }
    }

    private static void RegistryMonitorOnRegChanged(object? sender, EventArgs e)
    {
        Logger.LogInformation("RegistryMonitorOnRegChanged called");
        Load();
    }

    public static void BackgroundWorkerExport_DoWork(object? sender, DoWorkEventArgs e)
    {
        // The path is placed inside double quotes on the command line, so an argument that is not
        // a non-empty string or that contains a quote is dropped without any action.
        if (e.Argument is not string filePath || string.IsNullOrEmpty(filePath) || filePath.Contains('"'))
        {
            return;
        }

        // Deleting an existing file first leaves the export as the file's only content.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }

        var tempKeyName = RegPath + RALLEREXRegistry.SharedSubKeyName(EXPORT_TEMP_KEY_NAME);
        var currentKey = RALLEREXRegistry.NetworkKey;
        var currentKeyPath = RegPath + RALLEREXRegistry.SharedSubKeyName(currentKey);

        // Delete the temp key if it was not deleted last time
        RunRegExeCommand($@"delete ""{tempKeyName}"" /f", false);

        //copy current to temp
        RunRegExeCommand($@"copy ""{currentKeyPath}"" ""{tempKeyName}"" /f");

        //Export the temp key to the file
        RunRegExeCommand($@"export ""{tempKeyName}"" ""{filePath}"" /y");

        //Delete the temp key
        RunRegExeCommand($@"delete ""{tempKeyName}"" /f");
    }

    public void BackgroundWorkerImport_DoWork(object? sender, DoWorkEventArgs e)
    {
        if (e.Argument is not string filePath || string.IsNullOrEmpty(filePath) || filePath.Contains('"'))
        {
            return;
        }

        // The file is expected to hold the temporary key, because after importing, the data is
        // copied out of that key.
        var regKey = RALLEREXRegistry.SharedSubKeyName(EXPORT_TEMP_KEY_NAME);
        var realKeyName = RegPath + regKey;

        //Create a new GUID/type for the imported one
        var newGuid = RALLEREXRegistry.CreateNewNetworkGuid();
        var destSubKey = NetworkKeyPrefix + newGuid;
        var destKeyName = RegPath + RALLEREXRegistry.SharedSubKeyName(destSubKey);

        //Delete/clear out any temp keys
        RunRegExeCommand($@"delete ""{realKeyName}"" /f", false);

        //Import the file
        RunRegExeCommand($@"Import ""{filePath}"" /reg:64");

        // CreateSubKey also makes the temporary key if the file did not supply it; stamping
        // SaveTime with the current time gives the copy a fresh age, so the next pruning does not
        // treat it as old.
        using (var rk = Registry.CurrentUser.CreateSubKey(regKey))
        {
            rk.SetValue(SaveTime, DateTime.Now.ToString(DateTimeFormatCode));
        }

        //Copy the imported key to the new network key
        RunRegExeCommand($@"copy ""{realKeyName}"" ""{destKeyName}"" /f");

        NetworkPreferences.Instance.FinishLoad();

        // The pointer is switched to the imported copy, with this instance's handler detached
        // during the write as in Save.
        SetNetworkValue(newGuid);
    }

    #region RALLEREX_Networks_Routines

    private static void LoadRallerexNetworksFromReg(RegistryKey? registryKey, NetworkPrefRALLEREX pref)
    {
        if (registryKey == null)
        {
            return;
        }

        // Absent values default to 0; Enhanced and UseLegacy count as true only when positive, and
        // Speed is cast to the enum without range checks.
        var port = (int)(registryKey.GetValue(RALLEREXNetworkPort) ?? 0);
        var enhanced = (int)(registryKey.GetValue(RALLEREXNetworkEnhanced) ?? 0) > 0;
        var useLegacy = (int)(registryKey.GetValue(RALLEREXNetworkUseLegacy) ?? 0) > 0;
        var speed = (RALLEREXNetworkSpeed)(registryKey.GetValue(RALLEREXNetworkSpeedValue) ?? 0);
        var comment = registryKey.GetValue(RALLEREXNetworkComment) as string ?? string.Empty;

        pref.Update(port, speed, enhanced, comment,
            useLegacy);
    }


    /// <summary>
    /// Integers are written as DWORD values, matching the unboxing casts in
    /// LoadRallerexNetworksFromReg; a null PortId is stored as port 0.
    /// </summary>
    private static void LoadNetworksIntoReg(RegistryKey registryKey, NetworkPrefRALLEREX pref)
    {
        registryKey.SetValue(RALLEREXNetworkPort, pref.PortId?.PortNumber ?? 0);
        registryKey.SetValue(RALLEREXNetworkEnhanced, pref.Enhanced ? 1 : 0);
        registryKey.SetValue(RALLEREXNetworkUseLegacy, pref.OldMCP ? 1 : 0);
        registryKey.SetValue(RALLEREXNetworkSpeedValue, (int)pref.SpeedCode);
        registryKey.SetValue(RALLEREXNetworkComment, pref.Comment ?? string.Empty);
    }

    #endregion

    #region DMX_Networks_Routines

    private static void LoadDmxNetworksFromReg(RegistryKey registryKey, NetworkPrefDMX networkPref)
    {
        // Stored enum numbers are clamped into range, so a transport of 5 loads as 2 and -1 as 0;
        // an absent LAN type defaults to 1 and an absent port to 5568.
        var transport = (DmxTransport)Math.Clamp((int)(registryKey.GetValue(DMXTransport) ?? 0), 0, 2);
        var adapter = registryKey.GetValue(DMXAdapter) as string ?? string.Empty;
        var protocol = (DmxAdapterProtocol)Math.Clamp((int)(registryKey.GetValue(DMXAdapterProtocol) ?? 0), 0, 3);
        var lan = registryKey.GetValue(DMXLANAddress) as string ?? string.Empty;
        var lanType = (DmxIPAddressType)Math.Clamp((int)(registryKey.GetValue(DMXLANType) ?? 1), 0, 2);
        var lanPort = (int)(registryKey.GetValue(DMXPortNumber) ?? 5568);
        var adjust = (int)(registryKey.GetValue(DMXAdjust) ?? 0) != 0;
        var comment = registryKey.GetValue(DMXComment) as string ?? string.Empty;

        networkPref.Update(transport, adapter, protocol, lanType, lan, lanPort, adjust, comment);
    }


    private static void LoadDmxNetworksIntoReg(RegistryKey registryKey, NetworkPrefDMX? networkPref)
    {
        // A null preference leaves its universe subkey created but empty, so Load later reads the
        // defaults for it.
        if (networkPref == null)
        {
            return;
        }

        registryKey.SetValue(DMXTransport, (int)networkPref.Transport);
        registryKey.SetValue(DMXAdapter, networkPref.Adapter ?? string.Empty);
        registryKey.SetValue(DMXAdapterProtocol, (int)networkPref.AdapterProtocol);
        registryKey.SetValue(DMXLANAddress, networkPref.IPAddress ?? string.Empty);
        registryKey.SetValue(DMXLANType, (int)networkPref.IPType);
        registryKey.SetValue(DMXPortNumber, networkPref.Port);
        registryKey.SetValue(DMXAdjust, networkPref.AdjustArtNetUniv ? 1 : 0);
        registryKey.SetValue(DMXComment, networkPref.Comment ?? string.Empty);
    }

    #endregion
}
