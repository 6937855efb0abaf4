/*
 * Puts a Slider control on a toolstrip and exposes its colour scheme, range, reset behaviour,
 * arrow-key use and Value as item properties that read and write the hosted Slider directly.
 * Background image settings are blocked because the toolstrip draws the area behind the slider.
 * Margin and padding default to zero. The Slider's ValueChanged is re-raised as this item's
 * ValueChanged with the item as sender, wired when the host subscribes and removed when it
 * unsubscribes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public sealed class ToolStripSlider : ToolStripControlHost
{
    /// <summary>
    /// The base constructor needs the control before any instance member exists, so the Slider
    /// comes from a static factory.
    /// </summary>
    public ToolStripSlider() : base(CreateControlInstance())
    {
        // Get rid of the background. The Slider control has its own background which does not work with the ToolStrip.
        BackColor = Color.Empty;
    }

    /// <summary>
    /// The getter always returns null and the setter clears any base image, so no background image
    /// can be applied.
    /// </summary>
    [Description("This property is not applicable for this type.")]
    public override Image? BackgroundImage { get { return null; } set { base.BackgroundImage = null; } }

    /// <summary>
    /// The setter discards assignments, so the layout keeps its base value.
    /// </summary>
    [Description("This property is not applicable for this type.")]
    public override ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { } }

    [Browsable(true), Category("Appearance"), Description("Changes the Silder's color scheme.")]
    [DefaultValue(SliderColorScheme.Grey)]
    public SliderColorScheme ColorScheme
    {
        get { return SliderControl.ColorScheme; }
        set { SliderControl.ColorScheme = value; }
    }

    [Browsable(true), Category("Behavior"), Description("The maximum value for the position of the slider on the track.")]
    [DefaultValue(100)]
    public int Maximum
    {
        get { return SliderControl.Maximum; }
        set { SliderControl.Maximum = value; }
    }

    [Browsable(true), Category("Behavior"), Description("The minimum value for the position of the slider on the track.")]
    [DefaultValue(0)]
    public int Minimum
    {
        get { return SliderControl.Minimum; }
        set { SliderControl.Minimum = value; }
    }

    [Category("Behavior"), Description("Allows resetting the slider by pressing the space bar."), DefaultValue(true)]
    public bool ResetEnabled
    {
        get { return SliderControl.ResetEnabled; }
        set { SliderControl.ResetEnabled = value; }
    }

    [Browsable(true), Category("Behavior"), Description("When the space bar is pressed while the slider has input focus, the slider will reset to this value.")]
    public int ResetValue
    {
        get { return SliderControl.ResetValue; }
        set { SliderControl.ResetValue = value; }
    }

    /// <summary>
    /// This is null only if the hosted control is not a Slider. The constructor always supplies
    /// one, so the property accessors above dereference it without checks.
    /// </summary>
    public Slider? SliderControl { get { return Control as Slider; } }

    [Category("Behavior"), Description("If enabled, allows moving the slider with the left and right arrow keyboard keys."), DefaultValue(false)]
    public bool UsesArrowKeys
    {
        get { return SliderControl.UsesArrowKeys; }
        set { SliderControl.UsesArrowKeys = value; }
    }

    [Browsable(true), Category("Behavior"), Description("The position of the slider.")]
    public double Value
    {
        get { return SliderControl.Value; }
        set { SliderControl.Value = value; }
    }

    /// <summary>
    /// Zero margin and padding let the slider fill the item's bounds in the toolstrip.
    /// </summary>
    protected override Padding DefaultMargin { get { return new Padding(0); } }

    protected override Padding DefaultPadding { get { return new Padding(0); } }

    protected override Size DefaultSize { get { return new Size(100, 20); } }

    protected override void OnSubscribeControlEvents(Control control)
    {
        base.OnSubscribeControlEvents(control);
        // The null-forgiving operator relies on the hosted control being the Slider created by
        // CreateControlInstance.
        Slider? slider = control as Slider;
        slider!.ValueChanged += ToolStripSlider_ValueChanged;
    }

    protected override void OnUnsubscribeControlEvents(Control control)
    {
        base.OnUnsubscribeControlEvents(control);
        Slider? slider = control as Slider;
        slider!.ValueChanged -= ToolStripSlider_ValueChanged;
    }

    public event EventHandler ValueChanged;

    private static Control CreateControlInstance()
    {
        return new Slider(100, new Size(80, 20));
    }

    private void ToolStripSlider_ValueChanged(object sender, EventArgs e)
    {
        // Unlike the inner event, the sender here is this item and the arguments are always
        // EventArgs.Empty.
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }
}
