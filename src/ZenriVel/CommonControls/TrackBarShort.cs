/*
 * A TrackBar that sizes itself to just the height of its thumb, so it takes less vertical space
 * than the standard control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
public sealed class TrackBarShort : TrackBar
{
    public TrackBarShort()
    {
        // AutoSize must be off, or the trackbar would override the Height set next.
        this.AutoSize = false;

        NativeMethods.RECT thumbRect = GetThumbRect(this);
        this.Height = thumbRect.Bottom - thumbRect.Top;
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        Size size = base.GetPreferredSize(proposedSize);

        // Reading Handle inside GetThumbRect creates the native window if it does not exist yet,
        // so the thumb rectangle comes from the live control. For example, Top 2 and Bottom 22
        // give a height of 20.
        NativeMethods.RECT thumbRect = GetThumbRect(this);
        size.Height = thumbRect.Bottom - thumbRect.Top;
        return size;
    }

    private static NativeMethods.RECT GetThumbRect(TrackBar trackBar)
    {
        NativeMethods.RECT rect = new();
        NativeMethods.SendMessage(new HandleRef(trackBar, trackBar.Handle), NativeMethods.TBM_GETTHUMBRECT, IntPtr.Zero, ref rect);
        return rect;
    }
}
