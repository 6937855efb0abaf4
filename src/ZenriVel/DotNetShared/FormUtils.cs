namespace ZenriVel.DotNetShared;

public static class FormUtils
{
    /// <summary>
    /// Moves a window rectangle onto the working area of the screen it overlaps most (the nearest
    /// one when it is off every screen), shrinking it where it is larger than that area.
    /// </summary>
    public static Rectangle ConstrainToScreen(Rectangle bounds)
    {
        var area = Screen.FromRectangle(bounds).WorkingArea;
        var width = Math.Min(bounds.Width, area.Width);
        var height = Math.Min(bounds.Height, area.Height);
        var x = Math.Clamp(bounds.X, area.Left, area.Right - width);
        var y = Math.Clamp(bounds.Y, area.Top, area.Bottom - height);
        return new Rectangle(x, y, width, height);
    }
}
