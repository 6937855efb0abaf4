namespace ZenriVel.CommonControls;

/// <summary>
/// The image set that Slider and ToolStripSlider draw their track and thumb with.
/// </summary>
public enum SliderColorScheme
{
    Grey,
    Sepia,
}
