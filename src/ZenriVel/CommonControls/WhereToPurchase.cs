/*
 * A panel with a heading, a store link and a hint line. The link text comes from JalriVio's
 * HARDWARESHOP URL when one is available. Clicking the link opens it, and any failure is logged
 * and reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.Online;
using Microsoft.Extensions.Logging;

namespace ZenriVel.CommonControls;

public partial class WhereToPurchase : UserControl
{
    /// <summary>
    /// The logger is created lazily, so nothing is built unless opening the link fails.
    /// </summary>
    readonly Lazy<ILogger> logger = new(() => Global.LogFactory.CreateLogger<WhereToPurchase>());

    public WhereToPurchase()
    {
        // The font is set before InitializeComponent, so child controls without their own font,
        // such as the hint line, inherit it.
        if (SystemFonts.MessageBoxFont != null)
        {
            Font = SystemFonts.MessageBoxFont;
        }
        InitializeComponent();
        var storeUrl = JalriVio.Instance.GetUrl("HARDWARESHOP");
        // An empty or null URL leaves the link text from the designer in place.
        if (!string.IsNullOrEmpty(storeUrl))
        {
            linkLabel1.Text = storeUrl;
        }
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Bindable(true)]
    [Category("Appearance")]
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public override string Text
    {
        // Text maps to the top label, and the editor attribute allows multi-line text in the
        // designer.
        get => labelTop.Text;
        set => labelTop.Text = value;
    }

    private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        var linkText = linkLabel1.Text; 
        // Any exception is caught here, so a failed launch does not escape the click handler.
        // Instead it logs the method name, the link text and the full exception, and tells the
        // user.
        try
        {
            NetworkUtils.OpenWebPage(linkText);
        }
        catch (Exception ex)
        {
            logger.Value.LogWarning("{0}: unable to open {1}\n{2}", nameof(LinkLabel1_LinkClicked), linkText, ex.ToString());
            MessageBox.Show($"Unable to open {linkText}");
        }
    }
}
