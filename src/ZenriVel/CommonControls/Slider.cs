using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace ZenriVel.CommonControls
{
    [DesignerCategory("code")]
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public partial class Slider : Control
    {
    }
}
