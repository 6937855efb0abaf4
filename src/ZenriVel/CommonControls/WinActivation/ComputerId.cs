/*
 * Builds a fingerprint of the current machine from ten hardware and OS readings, rebuilds one from
 * its slash-separated text or from packed bytes, and compares two fingerprints. The parameterless
 * constructor runs one Populate method per item; each clears its item, reads WMI, the registry,
 * Win32 calls or .NET network data, and on any exception leaves the item cleared. All the
 * constructors, ToString, Compress and MatchesId handle the ten items in one fixed order, so the
 * text and byte forms only read back correctly when that order matches. Readings are also logged
 * as text in _allIdStrings as they are gathered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls.WinActivation;

[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
public sealed class ComputerId : ComputerIdBase
{
    /// <summary>
    /// Text log of WMI commands and readings gathered during population; only the parameterless
    /// constructor fills it, and the other constructors leave it empty.
    /// </summary>
    private readonly List<string> _allIdStrings;

    /// <summary>
    /// Each Populate call is independent; a failing source leaves just its own item cleared and
    /// does not stop the others.
    /// </summary>
    public ComputerId()
    {
        _allIdStrings = new List<string>();

        //populate it all
        PopulateBios();
        PopulateCd();
        PopulateCpu();
        PopulateGraphics();
        PopulateHardDrive();
        PopulateIde();
        PopulateMac();
        PopulateOs();
        PopulateScsi();
        PopulateAudio();
    }

    public ComputerId(string id)
    {
        _allIdStrings = new List<string>();

        // Expects exactly ten parts in the same order ToString writes them, so "a/b/c" throws
        // ArgumentException before any item is touched.
        var items = id.Split('/');
        if (items.Length != 10)
        {
            throw new ArgumentException(@"incorrect number of parts", nameof(id));
        }

        BIOS.FromString(items[0]);
        CD.FromString(items[1]);
        CPU.FromString(items[2]);
        Graphics.FromString(items[3]);
        HardDrive.FromString(items[4]);
        IDE.FromString(items[5]);
        MacAddr.FromString(items[6]);
        OS.FromString(items[7]);
        SCSI.FromString(items[8]);
        Sound.FromString(items[9]);
    }

    public ComputerId(byte[] compressedId)
    {
        _allIdStrings = new List<string>();

        // idx is one shared cursor that each item advances past what it read, so the calls must
        // follow the same order as Compress; the array is not length-checked here.
        var idx = 0;
        BIOS.FromRawBits(compressedId, ref idx);
        CD.FromRawBits(compressedId, ref idx);
        CPU.FromRawBits(compressedId, ref idx);
        Graphics.FromRawBits(compressedId, ref idx);
        HardDrive.FromRawBits(compressedId, ref idx);
        IDE.FromRawBits(compressedId, ref idx);
        MacAddr.FromRawBits(compressedId, ref idx);
        OS.FromRawBits(compressedId, ref idx);
        SCSI.FromRawBits(compressedId, ref idx);
        Sound.FromRawBits(compressedId, ref idx);
    }

    public bool MatchesId(string otherId)
    {
        // A null or empty id throws here, outside the try, while any failure from parsing or
        // comparing inside the try just yields false.
        if (string.IsNullOrEmpty(otherId)) throw new ArgumentNullException(nameof(otherId));

        var match = false;
        try
        {
            var info = new ComputerId(otherId);
            double matchScore = 0;
            double totalWeights = 0;

            BIOS.CalculateMatch(info.BIOS, ref matchScore, ref totalWeights);
            CD.CalculateMatch(info.CD, ref matchScore, ref totalWeights);
            CPU.CalculateMatch(info.CPU, ref matchScore, ref totalWeights);
            Graphics.CalculateMatch(info.Graphics, ref matchScore, ref totalWeights);
            HardDrive.CalculateMatch(info.HardDrive, ref matchScore, ref totalWeights);
            IDE.CalculateMatch(info.IDE, ref matchScore, ref totalWeights);
            MacAddr.CalculateMatch(info.MacAddr, ref matchScore, ref totalWeights);
            OS.CalculateMatch(info.OS, ref matchScore, ref totalWeights);
            SCSI.CalculateMatch(info.SCSI, ref matchScore, ref totalWeights);
            Sound.CalculateMatch(info.Sound, ref matchScore, ref totalWeights);

            // Needs a total weight of at least 1, then matches when the score is at least half of
            // it: with weights 10, a score of 5 gives 10 >= 10 and a match, while 4.5 gives 9 and
            // no match.
            if (totalWeights >= 1)
            {
                match = 2 * matchScore >= totalWeights;
            }
        }
        catch (Exception)
        {
            match = false;
        }

        return match;
    }

    public override string ToString()
    {
        StringBuilder sb = new();
        sb.Append(BIOS.ToString());
        sb.Append('/');
        sb.Append(CD.ToString());
        sb.Append('/');
        sb.Append(CPU.ToString());
        sb.Append('/');
        sb.Append(Graphics.ToString());
        sb.Append('/');
        sb.Append(HardDrive.ToString());
        sb.Append('/');
        sb.Append(IDE.ToString());
        sb.Append('/');
        sb.Append(MacAddr.ToString());
        sb.Append('/');
        sb.Append(OS.ToString());
        sb.Append('/');
        sb.Append(SCSI.ToString());
        sb.Append('/');
        sb.Append(Sound.ToString());
        return sb.ToString();
    }

    internal byte[] Compress()
    {
        List<byte> rawIdBits = new();

        try
        {
            // Same order and shared cursor as the byte-array constructor; swapping any two calls
            // breaks reading the bytes back.
            var idx = 0;
            BIOS.ToRawBits(rawIdBits, ref idx);
            CD.ToRawBits(rawIdBits, ref idx);
            CPU.ToRawBits(rawIdBits, ref idx);
            Graphics.ToRawBits(rawIdBits, ref idx);
            HardDrive.ToRawBits(rawIdBits, ref idx);
            IDE.ToRawBits(rawIdBits, ref idx);
            MacAddr.ToRawBits(rawIdBits, ref idx);
            OS.ToRawBits(rawIdBits, ref idx);
            SCSI.ToRawBits(rawIdBits, ref idx);
            Sound.ToRawBits(rawIdBits, ref idx);
        }
        catch (Exception)
        {
            // An exception discards partial output, so the count check below turns it into a null
            // result.
            rawIdBits.Clear();
        }

        // Only an exact 9-byte result is returned; any other length gives null.
        if (rawIdBits.Count != 9) return null;

        return rawIdBits.ToArray();
    }

    /// <summary>
    /// Returns the text before the last backslash, and only when it has at least two backslashes:
    /// "A\B\C" becomes "A\B", while "A\B" or "ABC" comes back unchanged.
    /// </summary>
    private static string ValueAfterLastSlash(string txt)
    {
        if (txt == null) return null;

        var firstIdx = txt.IndexOf('\\');
        var lastIdx = txt.LastIndexOf('\\');

        if (firstIdx < 0 || lastIdx < 0 || firstIdx == lastIdx)
            return txt;

        //take off everything after the last \
        return txt[..lastIdx];
    }

    private void PopulateBios()
    {
        BIOS.Clear();
        try
        {
            // GetWmiSetting gives the ordinally smallest serial among all physical media, or null
            // when none exists, which is stored as an empty string.
            var serial = GetWmiSetting(@"SELECT * FROM Win32_PhysicalMedia", "SerialNumber");

            BIOS.Store(serial ?? string.Empty);
        }
        catch (Exception)
        {
            BIOS.Clear();
        }
    }

    private void PopulateCd()
    {
        PopulateUnknownItem(@"SELECT * FROM Win32_CDROMDrive", CD);
    }

    private void PopulateCpu()
    {
        CPU.Clear();
        // CPU id                       
        try
        {
            // Reads only the first processor's key; if the key is missing the item stays cleared.
            using var oKey = Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0");
            if (oKey == null) return;
            var oVal = (oKey.GetValue("ProcessorNameString") as string) ?? string.Empty;
            var fVal = (oKey.GetValue("Identifier") as string) ?? string.Empty;
            // Only when both values are empty is nothing stored; one empty value still gives, for
            // example, "x - ".
            if (string.IsNullOrEmpty(oVal) && string.IsNullOrEmpty(fVal)) return;
            var combinded = fVal + " - " + oVal;
            _allIdStrings.Add($@"CPU:{combinded}");
            CPU.Store(combinded);
        }
        catch (Exception)
        {
            CPU.Clear();
        }
    }

    private void PopulateGraphics() // Graphics card ID (multiple monitors ok)
    {
        Graphics.Clear();
        var graphicsAdapter = new NativeMethods.DISPLAY_DEVICE();
        // Win32 requires cb to hold the structure size before each EnumDisplayDevices call, so it
        // is set again at the end of every iteration.
        graphicsAdapter.cb = Marshal.SizeOf(graphicsAdapter);
        try
        {
            uint num = 0;
            // Enumerates display devices by index until the call fails; only the first one flagged
            // primary is stored, so with no primary device the item stays cleared.
            while (NativeMethods.EnumDisplayDevices(null, num, ref graphicsAdapter, 0))
            {
                _allIdStrings.Add($"GC[{num}]: {graphicsAdapter.DeviceName} - {graphicsAdapter.DeviceString} {graphicsAdapter.StateFlags}:{graphicsAdapter.DeviceID} {graphicsAdapter.DeviceKey}");

                if (graphicsAdapter.StateFlags.HasFlag(NativeMethods.DisplayDeviceStateFlags.PrimaryDevice))
                {
                    Graphics.Store(graphicsAdapter.DeviceID);
                    break;
                }

                graphicsAdapter.cb = Marshal.SizeOf(graphicsAdapter);
                num++;
            }
        }
        catch (Exception)
        {
            Graphics.Clear();
        }
    }

    private void PopulateHardDrive() // HD serial number
    {
        HardDrive.Clear();
        try
        {
            string rootPathName = Path.GetPathRoot(Environment.SystemDirectory);
            // Both buffers have room for 261 characters, and their capacities are passed as the
            // buffer lengths.
            StringBuilder volumeName = new(261);
            StringBuilder fileSystemName = new(261);
            uint serialNumber, maxComponentLength;
            NativeMethods.FileSystemFeature flags;
            if (NativeMethods.GetVolumeInformation(rootPathName,
                        volumeName, volumeName.Capacity,
                        out serialNumber, out maxComponentLength, out flags,
                        fileSystemName, fileSystemName.Capacity))
            {
                _allIdStrings.Add($"HD: {rootPathName} - {serialNumber}");
                // Stores the system volume's 32-bit serial number as its four BitConverter bytes,
                // and only when GetVolumeInformation succeeds.
                HardDrive.Store(BitConverter.GetBytes(serialNumber));
            }
        }
        catch (Exception)
        {
            HardDrive.Clear();
        }
    }

    private void PopulateIde()
    {
        PopulateUnknownItem(@"SELECT * FROM Win32_IDEController", IDE);
    }

    private void PopulateMac() // MAC address                   
    {
        MacAddr.Clear();
        try
        {
            var allInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            byte[] lowestMac = null;
            foreach (var ni in allInterfaces)
            {
                // Only use ethernet ports
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                    continue;

                var txMac = ni.GetPhysicalAddress().GetAddressBytes();
                if (txMac.Length == 0) continue;

                var isLowest = false;

                _allIdStrings.Add($@"MAC:{txMac.ByteArrayToHexString(max: 99999)}");

                // Picks the smallest address whatever the enumeration order: a shorter address
                // wins, and equal lengths compare byte by byte from the first, so 00-0F-… beats
                // 00-1A-….
                if (lowestMac == null || txMac.Length < lowestMac.Length)
                {
                    isLowest = true;
                }
                else if (txMac.Length == lowestMac.Length)
                {
                    for (var i = 0; i < txMac.Length; i++)
                    {
                        if (txMac[i] < lowestMac[i])
                        {
                            isLowest = true;
                            break;
                        }

                        if (txMac[i] > lowestMac[i])
                        {
                            break;
                        }
                    }
                }

                if (isLowest)
                {
                    lowestMac = txMac;
                }
            }

            // Remains null when no Ethernet interface has a non-empty address, in which case the
            // item stays cleared.
            if (lowestMac != null)
            {
                _allIdStrings.Add($@"mac:{lowestMac.ByteArrayToHexString(max: 99999)}");
                MacAddr.Store(lowestMac);
            }
        }
        catch (Exception)
        {
            MacAddr.Clear();
        }
    }

    private void PopulateOs()
    {
        OS.Clear();
        try
        {
            // Formats as the numeric platform then major.minor, e.g. "2/10.0" for Win32NT on
            // version 10.0.
            var txOs =
                $"{(int)Environment.OSVersion.Platform}/{Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor}";
            _allIdStrings.Add($@"OS:{txOs}");
            OS.Store(txOs);
        }
        catch (Exception)
        {
            OS.Clear();
        }
    }

    private void PopulateScsi()
    {
        PopulateUnknownItem(@"SELECT * FROM Win32_SCSIController", SCSI);
    }

    private void PopulateAudio()
    {
        PopulateUnknownItem(@"SELECT * FROM Win32_SoundDevice", Sound);
    }


    /// <summary>
    /// Stores the ordinally smallest SystemName among the query's instances, cut by
    /// ValueAfterLastSlash; with no instances, or on any exception, the item is left cleared.
    /// </summary>
    private void PopulateUnknownItem(string sWMICommand, ComputerIdItem idItem)
    {
        idItem.Clear();
        try
        {
            var oVal = GetWmiSetting(sWMICommand, "SystemName");

            if (oVal != null)
            {
                oVal = ValueAfterLastSlash(oVal);

                _allIdStrings.Add($@"{sWMICommand}: {oVal}");
                idItem.Store(oVal ?? string.Empty);
            }
        }
        catch (Exception)
        {
            idItem.Clear();
        }
    }

    private string GetWmiSetting(string command, string valueName)
    {
        // Appends a WHERE clause, so the command passed in must be a plain SELECT without its own
        // WHERE; WMI exceptions are not caught here and propagate to the caller.
        var command2 = $"{command} WHERE {valueName} IS NOT NULL";
        _allIdStrings.Add($@"WMI COMMAND {command2}");
        string? bestMatch = null;
        var oCurrentObject =
            new ManagementObjectSearcher(command2).Get()
                .OfType<ManagementObject>();
        foreach (var zeeValue in oCurrentObject.Select(el => el[valueName] as string).Where(zeeValue => zeeValue != null))
        {
            // Store the info for diagnostics
            _allIdStrings.Add($@"WMI:{zeeValue}");

            // Loop through all values. Use the lowest value *alphabetically*
            // to avoid any potential ordering surprises.
            if (bestMatch == null ||
                 string.Compare(zeeValue, bestMatch, StringComparison.Ordinal) < 0)
            {
                bestMatch = zeeValue;
            }
        }

        return bestMatch;
    }
}
