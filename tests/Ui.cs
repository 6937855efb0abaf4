using System.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenriVel.CommonControls.Tests;

/// <summary>
/// Drives Windows Forms the way a user would where Mono offers no public way: raises a control's
/// protected input handlers, and answers a modal dialog from a timer.
/// </summary>
internal static class Ui
{
    public static void Raise(object target, string handler, params object[] args) =>
        target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
            null, args.Select(a => a.GetType()).ToArray(), null)!.Invoke(target, args);

    public static MouseEventArgs Mouse(int x, int y, MouseButtons button = MouseButtons.Left) => new(button, 1, x, y, 0);

    /// <summary>Runs answer on the innermost modal form of type T once it is shown.</summary>
    public static void WhenShown<T>(Action<T> answer) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            var form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f.Modal);
            if (form == null) return;
            timer.Dispose();
            answer(form);
        };
        timer.Start();
    }

    /// <summary>The strings a message box holds: its text and caption.</summary>
    public static string MessageText(Form box) =>
        string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));

    public static IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));
}
