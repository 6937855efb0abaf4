/*
 * Hides the tab strip of a tab control at run time so pages can only be switched in code, while
 * the designer still shows the tabs.
 */
using System.Windows.Forms;

namespace ZenriVel.CommonControls;

public class TablessTabControl : TabControl
{
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == 0x1328 && !DesignMode)
        {
            // Hide tabs by trapping the TCM_ADJUSTRECT message
            m.Result = (IntPtr)1;
        }
        else
            base.WndProc(ref m);
    }
}
