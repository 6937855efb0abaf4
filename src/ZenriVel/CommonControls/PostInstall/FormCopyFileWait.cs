/*
 * Copies the FromPath folder to ToPath once the dialog is shown, then closes itself; callers set
 * both paths before showing it and read Warnings afterwards. If either path is empty, the handler
 * returns before copying or closing.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Windows.Forms;

namespace ZenriVel.CommonControls.PostInstall
{
    public partial class FormCopyFileWait : ZenriVel.CommonControls.FormFixedDialog
    {
        public FormCopyFileWait()
        {
            InitializeComponent();
        }

        readonly Lazy<ILogger> logger = new Lazy<ILogger>(() => DotNetShared.Global.LogFactory.CreateLogger<FormCopyFileWait>());

        #region Properties

        public string Warnings { get; private set; }


        public string FromPath { get; set; }


        public string ToPath { get; set; }

        #endregion

        private async void FormCopyFileWait_Shown(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FromPath) || string.IsNullOrEmpty(ToPath))
                return;

            try
            {
                DotNetShared.DirectoryCopier copier = new DotNetShared.DirectoryCopier(null);
                // Entries named "RALLEREXInternal" are passed as the list of names to skip.
                await copier.Copy(FromPath, ToPath, true, new string[] { "RALLEREXInternal" }, false, null, CancellationToken.None);
            }
            catch (Exception ex)
            {
                // Warnings keeps only the message; the full exception text goes to the log.
                Warnings = ex.Message;
                logger.Value.LogInformation(ex.ToString());
            }
            Close();
        }

    }
}
