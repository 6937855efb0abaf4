using System.ComponentModel;

namespace ZenriVel.CommonControls;

/// <summary>A GroupBox whose border is drawn in BorderColor.</summary>
public class GroupBoxWithBorderColor : GroupBox
{
    private Color borderColor = Color.Black;

    [Category("Appearance")]
    public Color BorderColor
    {
        get => borderColor;
        set { borderColor = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
        var border = ClientRectangle;
        border.Y += textSize.Height / 2;
        border.Height -= textSize.Height / 2;
        ControlPaint.DrawBorder(e.Graphics, border, borderColor, ButtonBorderStyle.Solid);
        if (!string.IsNullOrEmpty(Text))
        {
            var textBounds = new Rectangle(6, 0, textSize.Width, textSize.Height);
            using (var back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, textBounds);
            TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor);
        }
    }
}
