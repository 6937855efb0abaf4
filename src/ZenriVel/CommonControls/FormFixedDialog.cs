namespace ZenriVel.CommonControls;

/// <summary>
/// Base of the library's dialogs: a fixed-size window without minimize and maximize boxes that
/// opens centred on its parent and stays out of the taskbar.
/// </summary>
public class FormFixedDialog : Form
{
    public FormFixedDialog()
    {
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
    }
}
