/*
 * A toolstrip that can let the first click on an inactive window both activate the window and
 * reach the clicked item.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
public class ToolStripEx : ToolStrip
{
    public bool ClickThrough { get; set; }

    protected override void WndProc(ref Message m)
    {
        // The base call runs first so that m.Result already holds the standard answer, which the
        // check below may then rewrite.
        base.WndProc(ref m);
        const int WM_MOUSEACTIVATE = 0x21;
        const int MA_ACTIVATE = 0x1;
        const int MA_ACTIVATEANDEAT = 0x2;
        // if clickthrough of activation is set to true then when the tool strip hasn't focus,
        // the click comes to the tool strip and does not pass thought.
        if (ClickThrough &&
            m.Msg == WM_MOUSEACTIVATE &&
            m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            m.Result = (IntPtr)MA_ACTIVATE;
    }


}
