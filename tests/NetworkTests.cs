/*
 * Tests saving, loading, live reloading, and .reg export and import of the network preferences
 * kept in the per-user registry. NetworkPreferences.Instance is shared by the whole process, so
 * the constructor clears the registry tree, the networks and the update listeners before each
 * test. SetUp writes a fixed mix of comm and DMX networks, and AssertSetUp checks those same
 * values after a round trip, including that the unused slot stays empty and that a freshly loaded
 * set is not dirty. Each saved configuration lives under a subkey named NetworkKeyPrefix plus an
 * id and carries a SaveTime value, and old configurations are pruned by that value.
 */
using System.ComponentModel;
using Microsoft.Win32;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls.Tests;

public class NetworkTests
{
    /// <summary>
    /// This is a shared singleton; the constructor resets it so networks and listeners from one
    /// test do not leak into the next.
    /// </summary>
    private static NetworkPreferences Prefs => NetworkPreferences.Instance;

    public NetworkTests()
    {
        Registry.CurrentUser.DeleteSubKeyTree(Constants.RALLEREXBaseKeyName, false);
        Prefs.ClearNetworks();
        Prefs.ClearUpdateListeners();
    }

    /// <summary>
    /// Fills comm slots 0 and 2 but leaves slot 1 empty. It also sets DMX universes 1 and 999, one
    /// over LAN with an address and port and one over a serial adapter, so both transport shapes
    /// get stored.
    /// </summary>
    private static void SetUp()
    {
        Prefs.CommListenerPort = 9000;
        Prefs.RALLEREXNetworks[0].Update(3, RALLEREXNetworkSpeed.Fast, true, "main", false);
        Prefs.RALLEREXNetworks[2].Update(5, RALLEREXNetworkSpeed.Faster, false, "aux", true);
        Prefs.GetDmxNetworkInfo(1).Update(DmxTransport.Lan, "", DmxAdapterProtocol.Standard, DmxIPAddressType.Unicast, "192.0.2.7", 6454, true, "stage");
        Prefs.GetDmxNetworkInfo(999).Update(DmxTransport.Adapter, "COM4", DmxAdapterProtocol.EnttecPro, DmxIPAddressType.Broadcast, "", 5568, false, "hall");
    }

    /// <summary>
    /// Comparing tuples shows every mismatching field at once; IsDirty being false confirms that
    /// loading does not mark the preferences as changed.
    /// </summary>
    private static void AssertSetUp()
    {
        Assert.Equal(9000, Prefs.CommListenerPort);
        var main = Prefs.RALLEREXNetworks[0];
        Assert.Equal((3, RALLEREXNetworkSpeed.Fast, true, "main", false), (main.PortId.PortNumber, main.SpeedCode, main.Enhanced, main.Comment, main.OldMCP));
        var aux = Prefs.RALLEREXNetworks[2];
        Assert.Equal((5, RALLEREXNetworkSpeed.Faster, false, "aux", true), (aux.PortId.PortNumber, aux.SpeedCode, aux.Enhanced, aux.Comment, aux.OldMCP));
        Assert.Null(Prefs.RALLEREXNetworks[1].PortId);
        var stage = Prefs.GetDmxNetworkInfo(1);
        Assert.Equal((DmxTransport.Lan, DmxIPAddressType.Unicast, "192.0.2.7", 6454, true, "stage"), (stage.Transport, stage.IPType, stage.IPAddress, stage.Port, stage.AdjustArtNetUniv, stage.Comment));
        var hall = Prefs.GetDmxNetworkInfo(999);
        Assert.Equal((DmxTransport.Adapter, "COM4", DmxAdapterProtocol.EnttecPro, DmxIPAddressType.Broadcast, "hall"), (hall.Transport, hall.Adapter, hall.AdapterProtocol, hall.IPType, hall.Comment));
        Assert.False(Prefs.IsDirty);
    }

    /// <summary>
    /// Writing only the SaveTime value, in the sortable "s" format, is enough to create a
    /// configuration subkey with a known age for the pruning check.
    /// </summary>
    private static void SetSaveTime(string guid, DateTime time) =>
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(RALLEREXRegistry.NetworkKeyPrefix + guid), "SaveTime", time.ToString("s"));

    /// <summary>
    /// OpenSubKey returns null for a missing key, so a saved configuration counts as present only
    /// when its subkey opens.
    /// </summary>
    private static bool ConfigExists(string guid)
    {
        using var key = Registry.CurrentUser.OpenSubKey(RALLEREXRegistry.SharedSubKeyName(RALLEREXRegistry.NetworkKeyPrefix + guid));
        return key != null;
    }

    [Fact]
    public void Save_then_Load_returns_every_network_and_deletes_configurations_older_than_90_minutes()
    {
        // Two hours and thirty minutes fall on either side of the 90-minute limit: after Load, the
        // first configuration must be gone and the second must remain.
        SetSaveTime("OLD", DateTime.Now.AddHours(-2));
        SetSaveTime("RECENT", DateTime.Now.AddMinutes(-30));
        SetUp();
        // Changing any network marks the preferences dirty before anything is saved.
        Assert.True(Prefs.IsDirty);

        // Save writes a new configuration and points NetworkKey at it; clearing and loading must
        // then rebuild the same networks from it.
        new WinNetworkPrefLoader().Save();
        Prefs.ClearNetworks();
        WinNetworkPrefLoader.Load();

        AssertSetUp();
        Assert.False(ConfigExists("OLD"));
        Assert.True(ConfigExists("RECENT"));
        // The configuration just saved survives pruning; its id is NetworkKey with the prefix
        // removed.
        Assert.True(ConfigExists(RALLEREXRegistry.NetworkKey.Substring(RALLEREXRegistry.NetworkKeyPrefix.Length)));
    }

    [Fact]
    public void StartMonitoring_reloads_on_another_writers_change_until_stopped_and_Dispose_saves_dirty_preferences()
    {
        SetUp();
        new WinNetworkPrefLoader().Save();
        var saved = RALLEREXRegistry.NetworkKey;
        Prefs.ClearNetworks();

        // StartMonitoring watches the shared network subkey. The two writes below point the shared
        // id at the saved configuration and change the Writer value, as another program would, and
        // they must raise Updated within five seconds with the saved networks loaded.
        var loader = WinNetworkPrefLoader.StartMonitoring();
        var reloaded = new ManualResetEventSlim();
        Prefs.Updated += (_, _) => reloaded.Set();
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(Constants.NetworkSubKey), Constants.NetworkIdKey, saved.Substring(RALLEREXRegistry.NetworkKeyPrefix.Length));
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(Constants.NetworkSubKey), "Writer", "other");
        Assert.True(reloaded.Wait(5000));
        AssertSetUp();

        // After StopRegistryMonitor, a further change must not raise Updated within half a second;
        // Reset clears the earlier signal so that only a new reload could set it.
        loader.StopRegistryMonitor();
        reloaded.Reset();
        Prefs.Updated += (_, _) => reloaded.Set();
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(Constants.NetworkSubKey), "Writer", "again");
        Assert.False(reloaded.Wait(500));

        // Dispose must save these dirty changes as a new configuration, so NetworkKey changes, and
        // loading that configuration back yields the network added to slot 1.
        Prefs.CommListenerPort = 9100;
        Prefs.RALLEREXNetworks[1].Update(7, RALLEREXNetworkSpeed.Standard, false, "new", false);
        loader.Dispose();
        Assert.NotEqual(saved, RALLEREXRegistry.NetworkKey);
        Prefs.ClearNetworks();
        WinNetworkPrefLoader.Load();
        Assert.Equal(7, Prefs.RALLEREXNetworks[1].PortId.PortNumber);
    }

    [Fact]
    public void Export_writes_a_reg_file_that_Import_reads_back_as_a_new_configuration()
    {
        // A unique file name under the temp folder; the finally block deletes it even when an
        // assertion fails.
        var file = Path.Combine(Path.GetTempPath(), $"networks-{Guid.NewGuid():N}.reg");
        try
        {
            SetUp();
            var loader = new WinNetworkPrefLoader();
            loader.Save();
            var exported = RALLEREXRegistry.NetworkKey;
            // The export handler takes the target path as the DoWorkEventArgs argument and is
            // called directly, without a BackgroundWorker; its output must carry the registry
            // editor header.
            WinNetworkPrefLoader.BackgroundWorkerExport_DoWork(null, new DoWorkEventArgs(file));
            Assert.Contains("Windows Registry Editor", File.ReadAllText(file));

            // A different configuration is saved first so the import has something to replace.
            // Importing must create a configuration key other than the exported one that holds the
            // exported networks.
            Prefs.ClearNetworks();
            Prefs.RALLEREXNetworks[0].Update(9, RALLEREXNetworkSpeed.Standard, false, "other", false);
            loader.Save();
            loader.BackgroundWorkerImport_DoWork(null, new DoWorkEventArgs(file));
            Assert.NotEqual(exported, RALLEREXRegistry.NetworkKey);
            Prefs.ClearNetworks();
            WinNetworkPrefLoader.Load();
            AssertSetUp();

            // An empty path, a path ending in a quote, and an import of a name containing a quote
            // must each be ignored: no file appears and the current configuration is unchanged.
            var before = RALLEREXRegistry.NetworkKey;
            File.Delete(file);
            WinNetworkPrefLoader.BackgroundWorkerExport_DoWork(null, new DoWorkEventArgs(""));
            WinNetworkPrefLoader.BackgroundWorkerExport_DoWork(null, new DoWorkEventArgs(file + "\""));
            loader.BackgroundWorkerImport_DoWork(null, new DoWorkEventArgs("a\"b.reg"));
            Assert.False(File.Exists(file));
            Assert.Equal(before, RALLEREXRegistry.NetworkKey);

            // Exporting into a folder that does not exist must let an IOException out to the
            // caller.
            Assert.Throws<IOException>(() => WinNetworkPrefLoader.BackgroundWorkerExport_DoWork(null, new DoWorkEventArgs(Path.Combine(file, "networks.reg"))));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
