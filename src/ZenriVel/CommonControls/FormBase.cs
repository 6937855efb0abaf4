/*
 * Gives every window in the suite a shared way to remember and restore its placement. When a form
 * loads, its SaveLocationId is looked up in a static dictionary that all forms share. That
 * dictionary is filled once from the current user's registry under RegistryKey, and the stored
 * bounds, maximized flag and splitter fractions are applied to the form. When the form closes, its
 * current placement is captured back into the dictionary, but nothing reaches the registry until
 * SaveFormLocations is called. RegistryKey must be set before the first form loads, or both
 * loading and saving do nothing.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Versioning;
using ZenriVel.DotNetShared;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Global = ZenriVel.DotNetShared.Global;

namespace ZenriVel.CommonControls
{
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public class FormBase : Form
    {
        /// <summary>
        /// Holds the components the designer creates; it is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Created on first use, so Global.LogFactory is read only once something is actually
        /// logged.
        /// </summary>
        private readonly Lazy<ILogger> logger =
                new(() => Global.LogFactory.CreateLogger<FormBase>());

        /// <summary>
        /// Both flags start true; a derived constructor runs after this one and can switch either
        /// of them off.
        /// </summary>
        public FormBase()
        {
            InitializeComponent();
            RestoreWindowLocation = true;
            SaveWindowLocation = true;
        }

        #region Window Location Saving

        /* The load and closing handlers restore window locations when the form is loaded and record them when it closes.
         * Derived classes can set SaveLocationId, or turn off SaveWindowLocation / RestoreWindowLocation to prevent session
         * information from being used for this particular form.
         */

        private class FormLocation
        {
            /// <summary>
            /// Screen coordinates for a top-level form, but an offset from the owner's location
            /// when the form has an owner.
            /// </summary>
            public Point Location { get; set; }
            /// <summary>
            /// Save sets at most one of Maximized and Minimized.
            /// </summary>
            public bool Maximized { get; set; }
            public bool Minimized { get; set; }
            public Size Size { get; set; }

            /// <summary>
            /// Captures the form's normal bounds even when it is maximized or minimized, so a
            /// reopened window starts at a usable size. For example, a form at (300,200) owned by a
            /// window at (100,50) is stored at (200,150).
            /// </summary>
            [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "<Pending>")]
            [SuppressMessage("Style", "IDE0063:Use simple 'using' statement", Justification = "<Pending>")]
            public static FormLocation Save(Form form)
            {
                FormLocation result = new();

                if (form.WindowState == FormWindowState.Maximized)
                {
                    result.Location = form.RestoreBounds.Location;
                    result.Size = form.RestoreBounds.Size;
                    result.Maximized = true;
                    result.Minimized = false;
                }
                else if (form.WindowState == FormWindowState.Normal)
                {
                    result.Location = form.Location;
                    result.Size = form.Size;
                    result.Maximized = false;
                    result.Minimized = false;
                }
                else // Minimized
                {
                    result.Location = form.RestoreBounds.Location;
                    result.Size = form.RestoreBounds.Size;
                    result.Maximized = false;
                    result.Minimized = true;
                }

                if (form.Owner != null)
                {
                    // For a maximized or minimized owner, its restore bounds are used, which
                    // matches how RestoreLocation adds the offset back.
                    var ownerLoc = form.Owner.WindowState == FormWindowState.Normal
                                 ? form.Owner.Location
                                 : form.Owner.RestoreBounds.Location;

                    // Adjust location to be relative to parent
                    result.Location = new Point(result.Location.X - ownerLoc.X, result.Location.Y - ownerLoc.Y);
                }

                // Each splitter is stored as a fraction of its container's length along the split
                // axis, so it scales with a new window size. For example, SplitterDistance 150 in
                // a 600-pixel-wide vertical split gives 0.25.
                foreach (SplitContainer splitContainer in
                    GetAll(form, typeof(SplitContainer)).Cast<SplitContainer>())
                {
                    var len = splitContainer.Orientation == Orientation.Horizontal
                            ? splitContainer.Height : splitContainer.Width;

                    // A zero-length container stores 0 rather than dividing by zero, and
                    // containers that share a Name overwrite each other.
                    result.SplitContainerPct[splitContainer.Name] =
                            len <= 0 ? 0 : (double)splitContainer.SplitterDistance / len;
                }

                return result;
            }

            /// <summary>
            /// Keyed by control Name, so splitter values are matched back to containers by name on
            /// restore.
            /// </summary>
            public Dictionary<string, double> SplitContainerPct { get; } = [];
        }

        // Locations of all saved windows
        private static readonly Dictionary<string, FormLocation> LocationData = [];
        /// <summary>
        /// Set once the registry has been read or attempted, so later forms reuse the cached data;
        /// Clear does not reset it.
        /// </summary>
        private static bool locationDataLoaded = false;

        /// <summary>
        /// Subkey path under the current user's hive; while it is null, LoadFormLocations and
        /// SaveFormLocations return at once.
        /// </summary>
        public static string RegistryKey { get; set; }

        /* The SaveLocationId is how the form identifies itself for registry saves. It is used by the load and closing
         * events to restore and save the location of the form when it's opened and closed. If it's not set then the
         * form's Name will be used.
         */
        public string SaveLocationId
        {
            get;
            set;
        }

        public bool SaveWindowLocation { get; set; }
        public bool RestoreWindowLocation { get; set; }

        /// <summary>
        /// Empties only the in-memory cache and leaves the registry as it is. Because the loaded
        /// flag stays set, the registry is not reread afterwards.
        /// </summary>
        public static void Clear()
        {
            LocationData.Clear();
        }

        [SupportedOSPlatform("windows")]
        public void RestoreLocation(string name)
        {
            // A one-time load that is shared by every form.
            if (!locationDataLoaded)
            {
                LoadFormLocations();
            }

            // The same backslash stripping is applied when saving, so both sides use matching
            // keys.
            var formName = FixName(name);

            // Look up registry data for this form name
            if (LocationData.TryGetValue(formName, out FormLocation cur))
            {
                // Restore Location relative to parent owner
                logger.Value.LogInformation("FormBase.RestoreLocation: " + formName);
                Point formLocation = cur.Location;
                // Saved positions of owned forms are offsets, so the owner's current position is
                // added back. For example, offset (200,150) with the owner now at (400,100) gives
                // (600,250).
                if (Owner != null)
                {
                    var parentLocation = Owner.WindowState == FormWindowState.Normal
                                       ? Owner.Location
                                       : Owner.RestoreBounds.Location;

                    formLocation = new Point(formLocation.X + parentLocation.X,
                                             formLocation.Y + parentLocation.Y);
                }

                // Restore Location constrained to visible screen
                Rectangle bounds = FormUtils.ConstrainToScreen(new Rectangle(formLocation, cur.Size));

                // Location is applied even to fixed-size dialogs; only the size and the later
                // steps depend on the border style.
                Location = bounds.Location;

                // Only restore Size for forms that the user can resize as others are fixed size
                if (FormBorderStyle is not FormBorderStyle.FixedDialog and
                    not FormBorderStyle.FixedToolWindow and not FormBorderStyle.FixedSingle)
                {
                    // Size is set before the maximized state, so the window returns to these
                    // bounds when it is un-maximized.
                    Size = bounds.Size;

                    if (cur.Maximized)
                    {
                        WindowState = FormWindowState.Maximized;
                    }
                    else if (cur.Minimized)
                    {
                        /* Shouldn't be here */
                    }

                    // Restore Splitter Container percentages
                    foreach (SplitContainer splitContainer in
                        GetAll(this, typeof(SplitContainer)).Cast<SplitContainer>())
                    {
                        // Runs after Size has been set, so len reflects the restored window. With
                        // 0.25 and a new width of 800, the target distance is 200.
                        if (cur.SplitContainerPct.TryGetValue(splitContainer.Name,
                                                              out var pct))
                        {
                            // Any exception from setting a distance is swallowed, so one splitter
                            // cannot stop the others from being restored.
                            try
                            {
                                // Calculate the new SplitterDistance
                                var len = splitContainer.Orientation == Orientation.Horizontal
                                        ? splitContainer.Height
                                        : splitContainer.Width;

                                var newDistance = (int)Math.Round(pct * len);

                                // Ignore if calculated distance outside SplitContainer bounds or panel min/max
                                // as it won't be set properly. Leave value to load()
                                if (newDistance >= splitContainer.Panel1MinSize &&
                                    newDistance <= len - splitContainer.Panel2MinSize)
                                {
                                    // Applied only when both panels keep at least their minimum
                                    // sizes. For example, 200 in an 800 width needs Panel1MinSize
                                    // ≤ 200 and Panel2MinSize ≤ 600; otherwise the designer's
                                    // distance stays.
                                    splitContainer.SplitterDistance = newDistance;
                                }
                            }
                            catch (Exception)
                            {
                                // Ignore
                            }
                        }
                    }
                }
            }
        }

        [SupportedOSPlatform("windows")]
        public static void SaveFormLocations()
        {
            if (RegistryKey == null)
            {
                return;
            }

            // Point and Size are written as invariant-culture strings, which matches the invariant
            // parsing in LoadFormLocations.
            TypeConverter pointConverter = TypeDescriptor.GetConverter(typeof(Point));
            TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));

            using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryKey);
            // Writes every cached entry, including ones only loaded from the registry this
            // session, so placements of forms not opened this time are rewritten unchanged.
            foreach (var locObj in LocationData)
            {
                using Microsoft.Win32.RegistryKey formKey = key.CreateSubKey(locObj.Key);
                var pointValue = pointConverter.ConvertToInvariantString(locObj.Value.Location);
                var sizeValue = sizeConverter.ConvertToInvariantString(locObj.Value.Size);

                // An entry whose point or size converts to null is skipped entirely, splitter
                // values included.
                if (pointValue != null && sizeValue != null)
                {
                    formKey.SetValue("Location", pointValue);
                    formKey.SetValue("Size", sizeValue);
                    // The booleans are stored as the text "True" or "False", which
                    // Convert.ToBoolean reads back.
                    formKey.SetValue("Maximized", locObj.Value.Maximized.ToString()!);
                    formKey.SetValue("Minimized", locObj.Value.Minimized.ToString()!);

                    using Microsoft.Win32.RegistryKey? splitterNameKey = formKey.CreateSubKey("SplitContainers");
                    foreach (KeyValuePair<string, double> splitter in locObj.Value.SplitContainerPct)
                    {
                        splitterNameKey?.SetValue(splitter.Key, splitter.Value);
                    }
                }
            }
        }

        [SupportedOSPlatform("windows")]
        public void LoadFormLocations()
        {
            if (RegistryKey == null)
            {
                return;
            }

            try
            {
                logger.Value.LogInformation("FormBase.LoadFormLocations");
                TypeConverter pointConverter = TypeDescriptor.GetConverter(typeof(Point));
                TypeConverter sizeConverter = TypeDescriptor.GetConverter(typeof(Size));

                // Set before the key is opened, so a missing key or a failure is not retried by
                // later forms.
                locationDataLoaded = true;
                using Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryKey);
                if (key == null)
                {
                    return;
                }

                // Each subkey holds one form, named by its backslash-free SaveLocationId.
                foreach (var keyName in key.GetSubKeyNames())
                {
                    // Errors are caught per subkey, so a corrupt entry causes only that form to be
                    // skipped.
                    try
                    {
                        using Microsoft.Win32.RegistryKey? formKey = key.OpenSubKey(keyName);
                        FormLocation loc = new();

                        if (formKey.GetValue("Location") is string pointValue)
                        {
                            if (pointConverter.ConvertFromInvariantString(pointValue) is Point location)
                            {
                                loc.Location = location;
                            }
                        }

                        if (formKey.GetValue("Size") is string sizeValue)
                        {
                            if (sizeConverter.ConvertFromInvariantString(sizeValue) is Size size)
                            {
                                loc.Size = size;
                            }
                        }

                        // A missing value comes back as null, which Convert.ToBoolean turns into
                        // false.
                        loc.Maximized = Convert.ToBoolean(formKey.GetValue("Maximized"));
                        loc.Minimized = Convert.ToBoolean(formKey.GetValue("Minimized"));

                        // Added before the splitter values are read, so a failure there leaves the
                        // entry with whatever percentages were read so far.
                        LocationData.Add(keyName, loc);

                        using Microsoft.Win32.RegistryKey? splitterNameKey = formKey.OpenSubKey("SplitContainers");
                        if (splitterNameKey != null)
                        {
                            foreach (var name in splitterNameKey.GetValueNames())
                            {
                                // The unnamed default value of the key is skipped.
                                if (!string.IsNullOrEmpty(name))
                                {
                                    // Convert percentage strings to numbers.
                                    var pct = Convert.ToDouble(splitterNameKey.GetValue(name));
                                    loc.SplitContainerPct[name] = pct;
                                }
                            }
                        }
                    }
                    catch (Exception excep)
                    {
                        // Ignore but preserve the exception for debugging
                        logger.Value.LogWarning("FormBase.LoadFormLocations: " + keyName + "\n" + excep);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside a single subkey, such as opening the root key, are handed to
                // LogUtils.Instance.GarvoVel along with the method name.
                LogUtils.Instance.GarvoVel(logger.Value, ex, nameof(LoadFormLocations));
            }
        }
        #endregion Window Location Saving

        [SupportedOSPlatform("windows")]
        public string GetAppTitle(string appVersion, string featureLevelName)
        {
            // For example, a ProductName of "App" with "2.1" and "Pro" gives "App v2.1 Pro".
            return Application.ProductName + " v" + appVersion + " " + featureLevelName;
        }

        public void EnableToolStripButtonSafe(ToolStripButton button, bool enabled)
        {
            // When called from another thread, Invoke re-runs this method on the UI thread, where
            // InvokeRequired is false, and waits until the button has been updated.
            if (InvokeRequired)
            {
                Invoke(new Action<ToolStripButton, bool>(EnableToolStripButtonSafe), [button, enabled]);
            }
            else
            {
                button.Enabled = enabled;
            }
        }

        /// <summary>
        /// Removes backslashes from the name so it can be used as a registry key name
        /// for saving the window location.
        /// </summary>
        private static string FixName(string name)
        {
            // Backslash separates registry path levels, so if it were left in, the name would
            // create nested subkeys.
            return name.Replace(@"\", string.Empty);
        }

        // Recursively read all controls on this form to find split containers
        private static IEnumerable<Control> GetAll(Control parentControl, Type type)
        {
            // Descendants are yielded before direct children. Matching uses the exact runtime
            // type, so subclasses of the requested type are not returned.
            var controls = parentControl.Controls.Cast<Control>().ToArray();
            foreach (Control control in controls
                                            .SelectMany(ctrl => GetAll(ctrl, type))
                                            .Concat(controls))
            {
                if (control.GetType() == type)
                    yield return control;
            }
        }

        /// <summary>
        /// Captures placement only into the in-memory cache; SaveFormLocations must be called
        /// afterwards for it to reach the registry.
        /// </summary>
        private void FormBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only disposed forms ignore the closing event
            if (!IsDisposed)
            {
                // Save window locations and split percentages to registry for posterity
                if (!string.IsNullOrEmpty(SaveLocationId) && SaveWindowLocation) // forms without a name don't register
                {
                    // SaveLocationId has been filled from Name in the Load handler, so a named
                    // form always has a key here.
                    LocationData[FixName(SaveLocationId)] = FormLocation.Save(this);
                }
            }

            logger.Value.LogInformation("Form_Closing: " + Text + " / " + e.CloseReason + " / " + DialogResult);
        }

        [SupportedOSPlatform("windows")]
        private void FormBase_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so opening a derived form there never reads the registry.
            if (DesignMode)
            {
                return;
            }

            // Naming the form associates it with the window location saved by SaveFormLocations
            if (string.IsNullOrEmpty(SaveLocationId))
            {
                // SaveLocationId is used to apply a new name / id for the form if needed
                SaveLocationId = FixName(Name);
            }

            // Load runs before the form is first shown, so the restored bounds are in place when
            // it appears.
            if (RestoreWindowLocation)
            {
                RestoreLocation(SaveLocationId);
            }
        }

        private void FormBase_Shown(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                logger.Value.LogInformation("Form_Shown: " + TraceInfo);
            }
        }

        /// <summary>
        /// Derived forms can override this to add detail to the log line written when the form is
        /// shown.
        /// </summary>
        public virtual string TraceInfo => Text;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Load, FormClosing and Shown handlers that restore and capture placement; every
        /// derived form gets them through the base constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBase));
            SuspendLayout();
            // 
            // FormBase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(284, 262);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FormBase";
            Text = "FormBase";
            FormClosing += new FormClosingEventHandler(FormBase_FormClosing);
            Load += new EventHandler(FormBase_Load);
            Shown += new EventHandler(FormBase_Shown);
            ResumeLayout(false);
        }
    }
}
