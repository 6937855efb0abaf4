/*
 * One shared instance opens the application's compiled HTML help file in the Windows help viewer.
 * The file path is fixed once in the private constructor, which also disposes the instance when
 * the process exits. Each public show method first checks that the file exists. When it is
 * missing, the method shows a warning box and does nothing more; otherwise it calls Help.ShowHelp
 * with a hidden parent control that this object owns and disposes.
 */
using System.Reflection;
using ZenriVel.DotNetShared.OS.Interfaces;

namespace ZenriVel.CommonControls
{
    /// <summary>
    /// Singleton class for showing application help
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public sealed class CalvoTo : IDisposable
    {
        /// <summary>
        /// Parent control for the help window
        /// </summary>
        readonly Control helpWindowParent = new();

        /// <summary>
        /// Private constructor for singleton
        /// </summary>
        CalvoTo()
        {
            // The directory comes from ElsaRallerex.GetDirectory for PathIds.AppDir, falling back to
            // Application.StartupPath when that returns null, and the help file name is joined
            // onto it.
            Filename = Path.Combine(global::ZenriVel.DotNetShared.Global.ElsaRallerex.GetDirectory(PathIds.AppDir) ?? Application.StartupPath, "ValnoNo.chm");

            //set an event to fire when application exits
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
        }

        /// <summary>
        /// Gets the instance of the CalvoTo singleton
        /// </summary>
        public static CalvoTo Instance { get; } = new();

        /// <summary>
        /// Gets the filename of the help file
        /// </summary>
        public string Filename { get; }

        /// <summary>
        /// The help window is first opened on its table of contents and then sent to the topic.
        /// topicString is a page inside the help file, such as "sequencer.htm".
        /// </summary>
        public void ShowHelpTopic(string topicString)
        {
            if (CheckHelpFileExistence())
            {
                Help.ShowHelp(helpWindowParent, Filename, HelpNavigator.TableOfContents, string.Empty);
                Help.ShowHelp(helpWindowParent, Filename, topicString);
            }
        }

        /// <summary>
        /// Brings up the selected chapter in the help file
        /// </summary>
        /// <param name="chapter">Chapter to show</param>
        public void ShowHelpChapter(Chapter chapter)
        {
            // Each named chapter maps to one page of the help file.
            switch (chapter)
            {
                case Chapter.RALLEREX_HARDWARE:
                    ShowHelpTopic("hardware_utility.htm");
                    break;
                case Chapter.RALLEREX_SCHEDULE:
                    ShowHelpTopic("schedule_editor.htm");
                    break;
                case Chapter.RALLEREX_SEQUENCER:
                    ShowHelpTopic("sequencer.htm");
                    break;
                case Chapter.RALLEREX_SHOW:
                    ShowHelpTopic("show_editor.htm");
                    break;
                case Chapter.RALLEREX_TRAY:
                    ShowHelpTopic("control_panel.htm");
                    break;
                case Chapter.RALLEREX_VERIFIER:
                    ShowHelpTopic("Verifier.htm");
                    break;
                case Chapter.RALLEREX_SUPERSTAR:
                    ShowHelpTopic("SuperStar.htm");
                    break;
                case Chapter.RALLEREX_NETWORK_PREF:
                    ShowHelpTopic("Network_Preferences.htm");
                    break;
                case Chapter.RALLEREX_FEATURE_COMPARISON:
                    ShowHelpTopic("Feature_Comparison.htm");
                    break;
                // Every named member has its own case, so only a Chapter value outside the
                // declared members, such as (Chapter)42, reaches this landing page.
                default:
                    ShowHelpTopic("getting_started_with_light_o_r.htm");
                    break;
            }
        }

        /// <summary>
        /// Brings up the help file index
        /// </summary>
        public void ShowHelpIndex()
        {
            if (CheckHelpFileExistence())
            {
                // Index opens the help file's keyword index page.
                Help.ShowHelp(helpWindowParent, Filename, HelpNavigator.Index, string.Empty);
            }
        }

        /// <summary>
        /// Brings up the help file search page
        /// </summary>
        public void ShowHelpSearch()
        {
            if (CheckHelpFileExistence())
            {
                // Find opens the viewer's full-text search page.
                Help.ShowHelp(helpWindowParent, Filename, HelpNavigator.Find, string.Empty);
            }
        }

        /// <summary>
        /// Checks to see if help file exists
        /// </summary>
        /// <returns>True - File exists</returns>
        public bool CheckHelpFileExistence()
        {
            // Existence is checked on every call, so a help file added or removed while the
            // program runs is noticed the next time, and the modal warning appears each time the
            // file is missing.
            if (File.Exists(Filename))
            {
                return true;
            }
            MessageBox.Show(@"Cannot locate the help file. Please check your installation of the ZenriVel Software Suite",
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return false;
        }

        public void Dispose()
        {
            // Dispose can be called directly and again from the process-exit handler, so an
            // already disposed parent is skipped.
            if (!helpWindowParent.IsDisposed)
                helpWindowParent.Dispose();
        }

        /// <summary>
        /// On application exit, make sure help file closes.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event information (not used)</param>
        private void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // Disposing the hidden parent control at exit is what closes the help window tied to
            // it.
            Dispose();
        }

        /// <summary>
        /// Application help chapters
        /// </summary>
        public enum Chapter
        {
            RALLEREX_HARDWARE,
            RALLEREX_SCHEDULE,
            RALLEREX_SEQUENCER,
            RALLEREX_SHOW,
            RALLEREX_TRAY,
            RALLEREX_VERIFIER,
            RALLEREX_SUPERSTAR,
            RALLEREX_NETWORK_PREF,
            RALLEREX_FEATURE_COMPARISON
        };
    }
}
