using ZenriVel.CommonControls;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.OS.Interfaces;

namespace Example;

/// <summary>
/// A program using the library: one form hosting each of its controls once, a button that asks
/// for a number with InputNumber and shows what was entered, and one for each of its dialogs.
/// </summary>
internal static class Program
{
    [System.STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        Global.LogFactory = logFactory.LogFactory;
        Global.Settings = new RALLEREXRegistry();
        Global.ElsaRallerex = new ElsaRallerex();
        RALLEREXActivation.Instance = new ZenriVel.CommonControls.WinActivation.Activation();
        FormBase.RegistryKey = RALLEREXRegistry.RALLEREXKeyName("Example");
        using (WinNetworkPrefLoader.StartMonitoring())
        {
            WinNetworkPrefLoader.Load();
            Application.Run(CreateMainForm());
        }
        FormBase.SaveFormLocations();

        // Under Mono, disposing an STAThread ends every message loop (see README), so the
        // example uses one only once its window is closed.
        using (var sta = new STAThread())
            Console.WriteLine($"STA worker answered {sta.Invoke(new Func<int>(() => 42))}");
    }

    private static readonly RALLEREXLogFactory logFactory = new(Path.Combine(Path.GetTempPath(), "ZenriVel example logs"));

    private static Form CreateMainForm()
    {
        var form = new FormBase { Text = "ZenriVel.CommonControls example", ClientSize = new Size(640, 560), SaveLocationId = "main" };
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

        var ask = new Button { Text = "Enter a number...", AutoSize = true };
        var answer = new Label { AutoSize = true, Text = "No number entered yet" };
        ask.Click += (_, _) =>
        {
            if (InputNumber.ShowDialog("Universe", "Enter a universe (hex)", 1, 512, 1, true, out var value) == DialogResult.OK)
                answer.Text = $"You entered {value}";
        };

        var help = new Button { Text = "Help", AutoSize = true };
        help.Click += (_, _) => CalvoTo.Instance.ShowHelpChapter(CalvoTo.Chapter.RALLEREX_SEQUENCER);

        var settings = (RALLEREXRegistry)Global.Settings;
        var telemetry = new CheckBox { AutoSize = true, Text = "Send error reports", Checked = settings.TelemetryOption == TelemetryOptions.On };
        telemetry.CheckedChanged += (_, _) => settings.TelemetryOption = telemetry.Checked ? TelemetryOptions.On : TelemetryOptions.Off;
        var folders = new Label { AutoSize = true, Text = "Data: " + ((ElsaRallerex)Global.ElsaRallerex).ShortenPathname(((ElsaRallerex)Global.ElsaRallerex).GetDirectoryOrDefault(PathIds.UserData), 40) };

        var installed = new Label { AutoSize = true, Text = "Install up to date: " + ZenriVel.CommonControls.PostInstall.PostInstall.VerifyRegistryUpToDate(true) };
        var copy = new Button { Text = "Copy a folder...", AutoSize = true };
        copy.Click += (_, _) =>
        {
            using var pick = new FolderBrowserDialog { Description = "Folder to copy" };
            if (pick.ShowDialog() != DialogResult.OK)
                return;
            using var wait = new ZenriVel.CommonControls.PostInstall.FormCopyFileWait { FromPath = pick.SelectedPath, ToPath = pick.SelectedPath + " copy" };
            wait.ShowDialog();
            answer.Text = wait.Warnings ?? $"Copied to {wait.ToPath}";
        };
        var demo = new Button { Text = "Demo mode notice...", AutoSize = true };
        demo.Click += (_, _) => { using var notice = new FormDemoMode(); notice.ShowDialog(); };

        var system = new WinSystemInfo();
        var licence = new Label { AutoSize = true, Text = $"Licence: {RALLEREXActivation.Instance.FeatureLevelName}, {system.AppBits}-bit {system.OsName}" };
        var register = new Button { Text = "Register online", AutoSize = true };
        register.Click += async (_, _) =>
        {
            var inet = new ZenriVel.CommonControls.WinActivation.ActivationInet();
            inet.RegistrationError += (_, e) => licence.BeginInvoke(new Action(() => licence.Text = "Registration failed: " + e.Text));
            await inet.SendAsync("Example user", "NO-KEY", RALLEREXActivation.Instance.ComputerID, false);
        };

        var crash = new Button { Text = "Report an error...", AutoSize = true };
        crash.Click += async (_, _) => await LogTransmit.UnhandledException(logFactory, "Example", new InvalidOperationException("An error the example raised"));

        var networks = new Label { AutoSize = true, Text = $"Network listener port: {NetworkPreferences.Instance.CommListenerPort}" };
        NetworkPreferences.Instance.Updated += (_, _) => networks.BeginInvoke(new Action(() => networks.Text = $"Network listener port: {NetworkPreferences.Instance.CommListenerPort} (reloaded)"));
        var export = new Button { Text = "Export networks", AutoSize = true };
        export.Click += (_, _) =>
        {
            new WinNetworkPrefLoader().Save();
            var worker = new System.ComponentModel.BackgroundWorker();
            var file = Path.Combine(Path.GetTempPath(), "ZenriVel example networks.reg");
            worker.DoWork += WinNetworkPrefLoader.BackgroundWorkerExport_DoWork;
            worker.RunWorkerCompleted += (_, done) => answer.Text = done.Error?.Message ?? "Networks exported to " + file;
            worker.RunWorkerAsync(file);
        };

        var ticks = new Label { AutoSize = true };
        var timer = new MultimediaTimer(1000);
        timer.Elapsed += (_, _) => ticks.BeginInvoke(new Action(() => ticks.Text = $"Timer: {DateTime.Now:T}"));
        form.Shown += (_, _) => timer.Start();
        form.FormClosed += (_, _) => timer.Dispose();

        var links = new LinkLabelKeywords { AutoSize = true, Text = "Open the Help or the Store" };
        links.Keywords = "Help,Store";
        links.LinkClicked += (_, e) => answer.Text = $"Link clicked: {links.Text.Substring(e.Link.Start, e.Link.Length)}";

        var list = new ListBoxReorderable { AllowDrop = true, Height = 60 };
        list.Items.AddRange(new object[] { "First", "Second", "Third" });

        var meter = new MeterPanel { Size = new Size(200, 12), BackColor = Color.White };
        meter.UpdateMeter(Color.Green, 0.4);

        var sorter = new ListViewColumnSorter();
        var listView = new ListView { View = View.Details, Height = 80, Width = 300, ListViewItemSorter = sorter };
        listView.Columns.Add("Name", 150);
        listView.Columns.Add("Size", 100);
        foreach (var (name, size) in new[] { ("beta", 10), ("alpha", 9), ("gamma", 100) })
            listView.Items.Add(new ListViewItem(new[] { name, size.ToString() })).SubItems[1].Tag = size;
        listView.ColumnClick += (_, e) =>
        {
            sorter.Order = sorter.SortColumn == e.Column && sorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            sorter.SortColumn = e.Column;
            listView.Sort();
        };

        var range = new SelectionRangeSlider { Width = 300, Height = 24 };
        var slider = new Slider { ColorScheme = SliderColorScheme.Sepia };
        var tabs = new TablessTabControl { Height = 40 };
        tabs.TabPages.Add("One");
        var trackShort = new TrackBarShort();
        var trackLabels = new TrackBarWithLabels { Width = 200, LabelMin = "Slow", LabelMax = "Fast" };

        var strip = new ToolStripEx { ClickThrough = true, Dock = DockStyle.None };
        strip.Items.Add(new ToolStripCheckbox { Text = "Loop" });
        strip.Items.Add(new ToolStripNumericUpDown { Maximum = 99, Value = 5 });
        strip.Items.Add(new ToolStripPictureBox { PictureBoxImage = new Bitmap(16, 16) });
        strip.Items.Add(new ToolStripRadioButtonSplit { Text = "A", RadioButtonGroupId = 1, Checked = true });
        strip.Items.Add(new ToolStripRadioButtonSplit { Text = "B", RadioButtonGroupId = 1 });
        strip.Items.Add(new ToolStripSlider());
        strip.Items.Add(new ToolStripTrackbar { Maximum = 10 });


        panel.Controls.AddRange(new Control[] { strip, ask, answer, help, telemetry, folders, ticks, links, list, meter, listView, range, slider, tabs, trackShort, trackLabels, installed, copy, demo, licence, register, crash, networks, export });
        form.Controls.Add(panel);
        return form;
    }
}
