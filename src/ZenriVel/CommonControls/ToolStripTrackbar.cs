/*
 * Puts a TrackBarWithLabels on a toolstrip and exposes its tick style, range, end labels, maximum
 * size and Value as item properties. Each property goes straight to the hosted trackbar. Value is
 * clamped into the range before it is stored. The inner ValueChanged is forwarded as this item's
 * ValueChanged.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using System.Drawing;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public class ToolStripTrackbar : ToolStripControlHost
{
    /// <summary>
    /// The hosted control is created once here and cannot be replaced, so the TrackBar property
    /// always resolves to this instance.
    /// </summary>
    public ToolStripTrackbar() : base(new TrackBarWithLabels()) { }

    // Add any properties, methods, events you want to expose.
    public TickStyle TickStyle
    {
        get => TrackBar.TickStyle;
        set { TrackBar.TickStyle = value; }
    }

    [DefaultValue(1)]
    public int TickFrequency
    {
        get => TrackBar.TickFrequency;
        set { TrackBar.TickFrequency = value; }
    }

    public Size MaximumSize
    {
        get => TrackBar.MaximumSize;
        set { TrackBar.MaximumSize = value; }
    }

    [DefaultValue(10)]
    public int Maximum
    {
        get => TrackBar.Maximum;
        set { TrackBar.Maximum = value; }
    }

    [DefaultValue(0)]
    public int Minimum
    {
        get => TrackBar.Minimum;
        set { TrackBar.Minimum = value; }
    }

    public string LabelMin
    {
        get => TrackBar.LabelMin;
        set { TrackBar.LabelMin = value; }
    }

    public string LabelMax
    {
        get => TrackBar.LabelMax;
        set { TrackBar.LabelMax = value; }
    }

    /// <summary>
    /// The accessors above go through this cast and assume it succeeds.
    /// </summary>
    public TrackBarWithLabels TrackBar => Control as TrackBarWithLabels;

    [DefaultValue(0)]
    public int Value
    {
        get =>  TrackBar.Value;
        // Clamping avoids the trackbar's own range exception. For example, with Minimum 0 and
        // Maximum 10, setting 15 stores 10 and setting -3 stores 0.
        set => TrackBar.Value = Math.Clamp(value, Minimum, Maximum);
    }

    protected override Size DefaultSize => new(200, 16);

    public event EventHandler ValueChanged;

    protected override void OnSubscribeControlEvents(Control control)
    {
        base.OnSubscribeControlEvents(control);
        // TrackBarWithLabels derives from TrackBar, so the pattern matches the hosted control, and
        // any other control is left unwired.
        if (control is not TrackBar trackBar) return;
        trackBar.ValueChanged += TrackBar_ValueChanged;
    }

    protected override void OnUnsubscribeControlEvents(Control control)
    {
        base.OnUnsubscribeControlEvents(control);
        if (control is not TrackBar trackBar) return;
        trackBar.ValueChanged -= TrackBar_ValueChanged;
    }

    private void TrackBar_ValueChanged(object sender, EventArgs e)
    {
        // The sender is the inner trackbar, not this item.
        ValueChanged?.Invoke(sender, e);
    }
}
