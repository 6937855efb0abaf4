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
}
