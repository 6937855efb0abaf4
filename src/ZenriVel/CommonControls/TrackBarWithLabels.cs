/*
 * A TrackBar that writes optional text labels at its bottom-left and bottom-right corners after
 * each native paint. The colours come from the parent, and the text turns gray when the control is
 * disabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
public class TrackBarWithLabels : TrackBar
{
    public TrackBarWithLabels()
    {
        // Label positions depend on Width and Height, so the whole control is repainted on every
        // resize.
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }
    
    public string LabelMin { get; set; }

    public string LabelMax { get; set; }

    protected override void WndProc(ref Message m)
    {
        // The native trackbar paints first, and the labels are then drawn on top of its finished
        // output.
        base.WndProc(ref m);

        const int WM_PAINT = 0x000F;
        if (m.Msg != WM_PAINT) return;
        // The Graphics is built from the window handle because the native paint has already ended.
        // The using declaration releases it when the method returns.
        using var g = Graphics.FromHwndInternal(m.HWnd);
        var pe = new PaintEventArgs(g, ClientRectangle);
        PaintOver(pe);
    }

    protected void PaintOver(PaintEventArgs e)
    {
        var f = Font;
        // Parent colours are used so the labels blend with the surface around the trackbar, with
        // the control's own colours as the fallback when there is no parent.
        var foreColor = Parent != null ? Parent.ForeColor : ForeColor;
        if (!Enabled)
        {
            foreColor = SystemColors.GrayText;
        }
        var backColor = Parent != null ? Parent.BackColor : BackColor;

        if (!string.IsNullOrEmpty(LabelMin))
        {
            var minTextSize = TextRenderer.MeasureText(e.Graphics, LabelMin, f);
            // The labels sit on the bottom edge. For example, a Height of 45 and a text height of
            // 15 put the text at y=30.
            var raiseAmount = Height - minTextSize.Height;
            TextRenderer.DrawText(e.Graphics, LabelMin, f, new Point(0, raiseAmount), foreColor, backColor);
        }

        if (!string.IsNullOrEmpty(LabelMax))
        {
            var maxTextSize = TextRenderer.MeasureText(e.Graphics, LabelMax, f);
            // The max label is right-aligned. For example, a Width of 200 and a text width of 30
            // put it at x=170.
            var atX = Width - maxTextSize.Width;
            var raiseAmount = Height - maxTextSize.Height;
            TextRenderer.DrawText(e.Graphics, LabelMax, f, new Point(atX, raiseAmount), foreColor, backColor);
        }
    }
}
