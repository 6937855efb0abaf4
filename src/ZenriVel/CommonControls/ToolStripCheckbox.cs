/*
 * Puts a standard CheckBox on a toolstrip. Checked and Text read and write the inner box directly.
 * The inner box's CheckedChanged is re-raised as this item's own event with the inner CheckBox as
 * sender. The handler is attached when the host subscribes to its control and detached when it
 * unsubscribes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public class ToolStripCheckbox : ToolStripControlHost
{
    public ToolStripCheckbox() : base(new CheckBox())
    {
    }

    [Category("Appearance")]
    public bool Checked
    {
        get => CheckBoxControl.Checked;
        set => CheckBoxControl.Checked = value;
    }

    [Category("Appearance")]
    public override string Text
    {
        get => CheckBoxControl.Text;
        set => CheckBoxControl.Text = value;
    }

    /// <summary>
    /// This is null only if the hosted control is not a CheckBox, and the constructor always
    /// supplies one.
    /// </summary>
    public CheckBox CheckBoxControl => Control as CheckBox;

    public event EventHandler CheckedChanged;

    protected override void OnSubscribeControlEvents(Control control)
    {
        base.OnSubscribeControlEvents(control);

        CheckBoxControl.CheckedChanged += CheckBox_CheckedChanged;
    }

    protected override void OnUnsubscribeControlEvents(Control control)
    {
        base.OnUnsubscribeControlEvents(control);

        CheckBoxControl.CheckedChanged -= CheckBox_CheckedChanged;
    }

    /// <summary>
    /// The sender is passed through as is, so handlers receive the CheckBox rather than this item.
    /// </summary>
    void CheckBox_CheckedChanged(object sender, EventArgs e)
    {
        CheckedChanged?.Invoke(sender, e);
    }
}
