/*
 * Puts a PictureBox on a toolstrip and passes its SizeMode and Image straight through to the
 * hosted control, which holds all the state.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;

namespace ZenriVel.CommonControls;

[DesignerCategory("code")]
[Obfuscation(Feature = "preset(maximum)", Exclude = false)]
[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
public class ToolStripPictureBox : ToolStripControlHost
{
    public ToolStripPictureBox() : base(new PictureBox()) { }

    // Add any properties, methods, events you want to expose.
    public PictureBox PictureBoxControl => Control as PictureBox;
    
    public PictureBoxSizeMode SizeMode
    {
        get => PictureBoxControl.SizeMode;
        set  => PictureBoxControl.SizeMode = value;
    }

    public Image PictureBoxImage
    {
        get => PictureBoxControl.Image;
        set
        {
            // If the hosted control is not a PictureBox, the image assignment is skipped instead
            // of throwing.
            if (PictureBoxControl != null)
                PictureBoxControl.Image = value;
        }
    }
}
