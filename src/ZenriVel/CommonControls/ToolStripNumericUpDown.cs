/*
 * Puts a NumericUpDown on a toolstrip and exposes its DecimalPlaces, Minimum, Maximum and Value as
 * item properties. Each property reads and writes the inner control directly and keeps no state of
 * its own. The attributes only shape how the designer lists and serializes them.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public class ToolStripNumericUpDown : ToolStripControlHost
{
    public ToolStripNumericUpDown() : base(new NumericUpDown()) { }

    // Add any properties, methods, events you want to expose.
    public NumericUpDown NumericUpDownControl => Control as NumericUpDown;

#region Public Properties
    /// <summary>
    /// Decimal places to show.
    /// </summary>
    [DefaultValue(0),
    Description("Indicates the number of decimal places to display."),
    Category("Data")]
    public int DecimalPlaces
    {
        get => NumericUpDownControl.DecimalPlaces;
        // NumericUpDown rejects values below 0 or above 99 with an ArgumentOutOfRangeException.
        set { NumericUpDownControl.DecimalPlaces = value; }
    }

    /// <summary>
    /// Minimum value.
    /// </summary>
    [DefaultValue(0),
    Description("Indicates the minimum value for the numeric up-down control."),
    Category("Data")]
    public decimal Minimum
    {
        get => NumericUpDownControl.Minimum;
        // If the new Minimum is above Maximum, NumericUpDown raises Maximum to match and clamps
        // Value into the range.
        set { NumericUpDownControl.Minimum = value; }
    }

    /// <summary>
    /// Maximum value.
    /// </summary>
    [DefaultValue(100),
    Description("Indicates the maximum value for the numeric up-down control."),
    Category("Data")]
    public decimal Maximum
    {
        get => NumericUpDownControl.Maximum;
        // If the new Maximum is below Minimum, NumericUpDown lowers Minimum to match and clamps
        // Value.
        set { NumericUpDownControl.Maximum = value; }
    }

    /// <summary>
    /// Current value.
    /// </summary>
    [DefaultValue(typeof(decimal), "0"),
    Description("The current value of the numeric up-down control."),
    Category("Data")]
    public decimal Value
    {
        get => NumericUpDownControl.Value;
        // A value outside Minimum..Maximum throws ArgumentOutOfRangeException, so set the range
        // first. For example, with Maximum 100, setting 150 throws.
        set { NumericUpDownControl.Value = value; }
    }
#endregion
}
