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
}
