namespace ZenriVel.DotNetShared;

public enum RALLEREXNetworkSpeed
{
    Standard,
    Fast,
    Faster,
}

public enum DmxTransport
{
    None,
    Adapter,
    Lan,
}

public enum DmxAdapterProtocol
{
    Standard,
    EnttecPro,
    EnttecOpen,
    Raw,
}

public enum DmxIPAddressType
{
    Unicast,
    Multicast,
    Broadcast,
}

/// <summary>The port a RALLEREX network is attached to.</summary>
public record NetworkPortId(int PortNumber);

/// <summary>One RALLEREX network: its port and line settings.</summary>
public class NetworkPrefRALLEREX
{
    public NetworkPrefRALLEREX(string name) => Name = name;

    public string Name { get; }
    public NetworkPortId? PortId { get; private set; }
    public RALLEREXNetworkSpeed SpeedCode { get; private set; }
    public bool Enhanced { get; private set; }
    public bool OldMCP { get; private set; }
    public string? Comment { get; private set; }

    /// <summary>Sets every field; a change marks the preferences dirty. Port 0 is no port.</summary>
    public void Update(int port, RALLEREXNetworkSpeed speed, bool enhanced, string comment, bool useLegacy)
    {
        var portId = port == 0 ? null : new NetworkPortId(port);
        if (portId == PortId && speed == SpeedCode && enhanced == Enhanced && comment == Comment && useLegacy == OldMCP)
            return;
        (PortId, SpeedCode, Enhanced, Comment, OldMCP) = (portId, speed, enhanced, comment, useLegacy);
        NetworkPreferences.Instance.IsDirty = true;
    }
}

/// <summary>How one DMX universe is sent: by an adapter or over the LAN.</summary>
public class NetworkPrefDMX
{
    public DmxTransport Transport { get; private set; }
    public string? Adapter { get; private set; }
    public DmxAdapterProtocol AdapterProtocol { get; private set; }
    public DmxIPAddressType IPType { get; private set; } = DmxIPAddressType.Multicast;
    public string? IPAddress { get; private set; }
    public int Port { get; private set; } = 5568;
    public bool AdjustArtNetUniv { get; private set; }
    public string? Comment { get; private set; }

    /// <summary>Sets every field; a change marks the preferences dirty.</summary>
    public void Update(DmxTransport transport, string adapter, DmxAdapterProtocol protocol, DmxIPAddressType ipType, string address, int port, bool adjust, string comment)
    {
        if (transport == Transport && adapter == Adapter && protocol == AdapterProtocol && ipType == IPType && address == IPAddress
            && port == Port && adjust == AdjustArtNetUniv && comment == Comment)
            return;
        (Transport, Adapter, AdapterProtocol, IPType, IPAddress, Port, AdjustArtNetUniv, Comment) = (transport, adapter, protocol, ipType, address, port, adjust, comment);
        NetworkPreferences.Instance.IsDirty = true;
    }
}

/// <summary>
/// The program's network preferences: the default RALLEREX network, the named ones, and one DMX
/// setting for each universe 1 to 999.
/// </summary>
public class NetworkPreferences
{
    public const int DmxUniverses = 999;
    public const int DefaultCommListenerPort = 8837;

    public static NetworkPreferences Instance { get; } = new();

    private NetworkPrefDMX[] dmx = null!;

    private NetworkPreferences() => ClearNetworks();

    /// <summary>Raised by FinishLoad once preferences are loaded.</summary>
    public event EventHandler? Updated;

    public int CommListenerPort { get; set; }

    /// <summary>The default network first, then the named ones.</summary>
    public NetworkPrefRALLEREX[] RALLEREXNetworks { get; private set; } = null!;

    public bool IsDirty { get; set; }

    /// <summary>Puts every network back to its defaults.</summary>
    public void ClearNetworks()
    {
        CommListenerPort = DefaultCommListenerPort;
        RALLEREXNetworks = new[] { "RALLEREX Regular", "RALLEREX Aux A", "RALLEREX Aux B", "RALLEREX Aux C", "RALLEREX Aux D" }
            .Select(name => new NetworkPrefRALLEREX(name)).ToArray();
        dmx = Enumerable.Range(1, DmxUniverses).Select(_ => new NetworkPrefDMX()).ToArray();
    }

    /// <summary>The settings of DMX universe 1 to 999; null for any other.</summary>
    public NetworkPrefDMX? GetDmxNetworkInfo(int universe) => universe is >= 1 and <= DmxUniverses ? dmx[universe - 1] : null;

    /// <summary>Ends a load: the preferences match what is stored, and the listeners hear of it.</summary>
    public void FinishLoad()
    {
        IsDirty = false;
        Updated?.Invoke(this, EventArgs.Empty);
    }

    public void ClearUpdateListeners() => Updated = null;
}
