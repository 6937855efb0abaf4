using System.Runtime.InteropServices;

namespace ZenriVel.CommonControls;

/// <summary>
/// The library's Windows interop declarations.
/// </summary>
internal static partial class NativeMethods
{
    public const int TBM_GETTHUMBRECT = 0x419;

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, ref RECT lParam);

    public delegate void TimerCallback(uint id, uint msg, nuint userCtx, nuint rsv1, nuint rsv2);

    [Flags]
    public enum fuEvent : uint
    {
        TIME_ONESHOT = 0,
        TIME_PERIODIC = 1,
    }

    [DllImport("winmm.dll")]
    public static extern uint timeSetEvent(uint delay, uint resolution, TimerCallback proc, nuint user, uint fuEvent);

    [DllImport("winmm.dll")]
    public static extern uint timeKillEvent(uint id);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DISPLAY_DEVICE
    {
        public int cb;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceString;
        public DisplayDeviceStateFlags StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceKey;
    }

    [Flags]
    public enum DisplayDeviceStateFlags : uint
    {
        AttachedToDesktop = 0x1,
        MultiDriver = 0x2,
        PrimaryDevice = 0x4,
        MirroringDriver = 0x8,
        VGACompatible = 0x10,
        Removable = 0x20,
        ModesPruned = 0x8000000,
        Remote = 0x4000000,
        Disconnect = 0x2000000,
    }

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool EnumDisplayDevices(string? lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

    [Flags]
    public enum FileSystemFeature : uint
    {
        CaseSensitiveSearch = 0x1,
        CasePreservedNames = 0x2,
        UnicodeOnDisk = 0x4,
        PersistentACLS = 0x8,
        FileCompression = 0x10,
        VolumeQuotas = 0x20,
        SupportsSparseFiles = 0x40,
        SupportsReparsePoints = 0x80,
        VolumeIsCompressed = 0x8000,
        SupportsObjectIDs = 0x10000,
        SupportsEncryption = 0x20000,
        NamedStreams = 0x40000,
        ReadOnlyVolume = 0x80000,
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool GetVolumeInformation(string rootPathName, System.Text.StringBuilder volumeNameBuffer, int volumeNameSize,
        out uint volumeSerialNumber, out uint maximumComponentLength, out FileSystemFeature fileSystemFlags,
        System.Text.StringBuilder fileSystemNameBuffer, int nFileSystemNameSize);
}
