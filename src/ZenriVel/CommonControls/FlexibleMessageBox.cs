namespace ZenriVel.CommonControls;

/// <summary>A message box that grows with its text, up to two thirds of the screen, then scrolls.</summary>
public static class FlexibleMessageBox
{
    public static DialogResult Show(string text, string caption) => Show(text, caption, MessageBoxButtons.OK);

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
    {
        using var form = new Form
        {
            Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen,
            MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
        };
        var screen = Screen.PrimaryScreen.WorkingArea;
        var limit = new Size(screen.Width * 2 / 3, screen.Height * 2 / 3);
        var needed = TextRenderer.MeasureText(text, form.Font, new Size(limit.Width, 0), TextFormatFlags.WordBreak);
        var message = new TextBox
        {
            Multiline = true, ReadOnly = true, BorderStyle = BorderStyle.None, Margin = new Padding(12), Text = text.Replace("\n", Environment.NewLine),
            Size = new Size(Math.Min(needed.Width + 20, limit.Width), Math.Min(needed.Height + 8, limit.Height)),
            ScrollBars = needed.Height + 8 > limit.Height ? ScrollBars.Vertical : ScrollBars.None,
        };
        var row = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        var results = buttons switch
        {
            MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
            MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
            MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
            MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
            _ => new[] { DialogResult.OK },
        };
        foreach (var result in results.Reverse())
            row.Controls.Add(new Button { Text = result.ToString(), DialogResult = result });
        form.AcceptButton = (Button)row.Controls[row.Controls.Count - 1];
        var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
        layout.Controls.Add(message);
        layout.Controls.Add(row);
        form.Controls.Add(layout);
        return form.ShowDialog();
    }
}
