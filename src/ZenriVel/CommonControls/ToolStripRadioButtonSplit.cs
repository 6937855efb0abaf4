/*
 * A split button that acts as a radio button among the items of its parent toolstrip that share a
 * RadioButtonGroupId. Clicking the button part checks it. The change clears every other group
 * member, raises CheckedChanged and repaints a highlight border.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace ZenriVel.CommonControls;

/// <summary>
/// You can use combos of these instead of regulat ToolStripRadioButtons. The only benefit
/// is they are more design-friendly than regular ToolStripRadioButtons, and support changing
/// orientation.
/// </summary>
[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public class ToolStripRadioButtonSplit : ToolStripSplitButton, IToolStripRadioButton
{
    /// <summary>
    /// Set to false only while SetCheckValue runs, so a change forced by another group member does
    /// not start a second pass over the group.
    /// </summary>
    bool updateButtonGroup = true;
    public event EventHandler CheckedChanged;

    int radioButtonGroupId;
    bool checkedState;

    [Category("Appearance")]
    public bool Checked
    {
        get => checkedState;
        set
        {
            if (checkedState == value) return;
            checkedState = value;
            OnCheckedChanged(EventArgs.Empty);
            Invalidate();
        }
    }

    [Category("Behavior")]
    public int RadioButtonGroupId
    {
        get => radioButtonGroupId;
        set
        {
            radioButtonGroupId = value;
            UpdateGroup();
        }
    }
    /// <summary>
    /// Other group members call this to uncheck this item. It still raises CheckedChanged but does
    /// not touch the rest of the group.
    /// </summary>
    public void SetCheckValue(bool checkValue)
    {
        updateButtonGroup = false;
        Checked = checkValue;
        updateButtonGroup = true;
    }

    protected void OnCheckedChanged(EventArgs e)
    {
        // For example, with A, B and C in group 1 and B checked, clicking A sets A.Checked. That
        // calls B.SetCheckValue(false) and C.SetCheckValue(false), and neither call loops again.
        if (Parent != null && updateButtonGroup && Checked)
        {
            var otherControls = Parent.Items.OfType<IToolStripRadioButton>();
            foreach (var t in otherControls)
            {
                if (t == this) continue;
                if (t.RadioButtonGroupId != RadioButtonGroupId) continue;
                t.SetCheckValue(false);
            }
        }

        CheckedChanged?.Invoke(this, e);
    }
    protected override void OnButtonClick(EventArgs e)
    {
        base.OnButtonClick(e);
        Checked = true;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (Checked)
        {
            // The width and height are reduced by one because DrawRectangle covers width+1 by
            // height+1 pixels, so the border stays inside the item bounds.
            e.Graphics.DrawRectangle(SystemPens.Highlight, 0, 0, Width - 1, Height - 1);
        }
    }

    private void UpdateGroup()
    {
        if (Parent == null) return;
        // The count includes this item when it is checked, so after moving into a group that
        // already has a checked member, this item unchecks itself.
        var count = Parent.Items.OfType<IToolStripRadioButton>().Count(x => x.RadioButtonGroupId == RadioButtonGroupId && x.Checked);
        if (count > 1)
        {
            SetCheckValue(false);
        }
    }
}
