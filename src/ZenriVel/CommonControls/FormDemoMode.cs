/*
 * Fixed-size notice dialog telling the user the unlicensed demo edition is running.
 */
using System.Reflection;

namespace ZenriVel.CommonControls
{
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public partial class FormDemoMode : FormFixedDialog
    {
        public FormDemoMode()
        {
            InitializeComponent();
        }
    }
}
