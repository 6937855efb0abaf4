using SkiaSharp;

namespace ZenriVel.DotNetShared;

/// <summary>
/// Colours as the registry stores them: ARGB numbers, and S4 colours, which are Windows COLORREF
/// values (0x00BBGGRR).
/// </summary>
public static class ColorUtils
{
    public static int ToArgb32(SKColor color) => (int)(uint)color;

    public static SKColor FromArgb(int argb) => new((uint)argb);

    public static SKColor FromS4Color(int colorRef) =>
        new((byte)(colorRef & 0xFF), (byte)((colorRef >> 8) & 0xFF), (byte)((colorRef >> 16) & 0xFF));

    public static int ToS4Color(SKColor color) => color.Red | (color.Green << 8) | (color.Blue << 16);
}
