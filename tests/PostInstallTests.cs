/*
 * Covers three things: the post-install check that the registry describes a finished install, the
 * form that copies a folder tree, and the demo-mode form's shop link. The constructor clears the
 * per-user registry tree and replaces the global path and settings objects, so each test starts
 * from defaults. Folder creates nested directories under a per-instance temporary root that
 * Dispose deletes. SetDirectory writes a path setting straight into the shared key, where the
 * checks read it.
 */
using Microsoft.Win32;
using ZenriVel.CommonControls.PostInstall;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.Online;
using ZenriVel.DotNetShared.OS.Interfaces;
using ZenriVel.DotNetShared.ZzDead;
using static ZenriVel.CommonControls.Tests.Ui;

namespace ZenriVel.CommonControls.Tests;

public class PostInstallTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "PostInstallTests-" + Guid.NewGuid().ToString("N"));

    public PostInstallTests()
    {
        Registry.CurrentUser.DeleteSubKeyTree(Constants.RALLEREXBaseKeyName, false);
        Global.ElsaRallerex = new ElsaRallerex();
        Global.Settings = new RALLEREXRegistry();
    }

    public void Dispose()
    {
        if (Directory.Exists(root))
            Directory.Delete(root, true);
    }

    /// <summary>
    /// Stores the path under the shared value name that GetRegistryKey maps the path id to.
    /// </summary>
    private static void SetDirectory(PathIds id, string path) =>
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedKeyName, RALLEREXRegistry.GetRegistryKey(id), path);

    /// <summary>
    /// Builds root plus the given parts, so Folder("from", "sub") makes root\from\sub, and returns
    /// its full path; CreateDirectory does nothing when the folder already exists.
    /// </summary>
    private string Folder(params string[] parts) => Directory.CreateDirectory(Path.Combine(new[] { root }.Concat(parts).ToArray())).FullName;

    [Fact]
    public void VerifyRegistryUpToDate_passes_a_finished_current_install_and_fails_each_missing_piece()
    {
        // Builds the state the check accepts: install marked complete, install version 59, an
        // existing folder for every path id, the install folder set to the running test binaries,
        // and telemetry set to a chosen value.
        void Finished()
        {
            RALLEREXRegistry.SetBooleanValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.AppInstallComplete, true);
            RALLEREXRegistry.SetIntegerValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.InstallVersion, 59);
            foreach (PathIds id in Enum.GetValues(typeof(PathIds)))
                SetDirectory(id, Folder(id.ToString()));
            SetDirectory(PathIds.AppInstall, AppContext.BaseDirectory);
            Global.Settings.TelemetryOption = TelemetryOptions.Off;
        }
        Finished();
        Assert.True(PostInstall.PostInstall.VerifyRegistryUpToDate(true));

        // Each action breaks one piece: the completion flag, the older version 58, an install
        // folder other than where the app runs, telemetry never chosen, and an empty roaming
        // folder.
        var breaks = new Action[]
        {
            () => RALLEREXRegistry.SetBooleanValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.AppInstallComplete, false),
            () => RALLEREXRegistry.SetIntegerValue(RALLEREXRegistry.SharedKeyName, SharedMaestroKeys.InstallVersion, 58),
            () => SetDirectory(PathIds.AppInstall, Folder("elsewhere")),
            () => Global.Settings.TelemetryOption = TelemetryOptions.Uninitialized,
            () => SetDirectory(PathIds.Roaming, ""),
        };
        // Finished restores the full state after each break, so each case fails because of its own
        // piece alone.
        foreach (var breakOne in breaks)
        {
            breakOne();
            Assert.False(PostInstall.PostInstall.VerifyRegistryUpToDate(false));
            Finished();
        }

        // A cache folder that does not exist passes the check called with false and fails the one
        // called with true, so the argument decides whether folder existence is tested.
        SetDirectory(PathIds.Cache, Path.Combine(root, "missing"));
        Assert.True(PostInstall.PostInstall.VerifyRegistryUpToDate(false));
        Assert.False(PostInstall.PostInstall.VerifyRegistryUpToDate(true));
    }

    [Fact]
    public void FormCopyFileWait_copies_the_tree_but_skipped_names_closes_and_reports_warnings()
    {
        // The source tree holds a nested file, a file that already exists in the target with other
        // text, a file about to be locked, and a RALLEREXInternal folder.
        var from = Folder("from");
        File.WriteAllText(Path.Combine(Folder("from", "sub"), "a.txt"), "a");
        File.WriteAllText(Path.Combine(from, "kept.txt"), "new");
        var blocked = Path.Combine(from, "blocked.txt");
        File.WriteAllText(blocked, "b");
        File.WriteAllText(Path.Combine(Folder("from", "RALLEREXInternal"), "secret.txt"), "s");
        var to = Path.Combine(root, "to");
        File.WriteAllText(Path.Combine(Folder("to"), "kept.txt"), "old");

        string warnings;
        // FileShare.None holds the lock while the dialog runs, so copying blocked.txt fails and is
        // reported as a warning while the rest of the tree still copies.
        using (File.Open(blocked, FileMode.Open, FileAccess.Read, FileShare.None))
        using (var form = new FormCopyFileWait { FromPath = from, ToPath = to })
        {
            // Nothing here closes the form, so ShowDialog returns only because the form closes
            // itself when copying ends.
            form.ShowDialog();
            warnings = form.Warnings;
        }

        // Nested files are copied, an existing target file keeps its old text, RALLEREXInternal is
        // skipped and the locked file is absent.
        Assert.Equal("a", File.ReadAllText(Path.Combine(to, "sub", "a.txt")));
        Assert.Equal("old", File.ReadAllText(Path.Combine(to, "kept.txt")));
        Assert.False(Directory.Exists(Path.Combine(to, "RALLEREXInternal")));
        Assert.Contains("blocked.txt", warnings);
        Assert.False(File.Exists(Path.Combine(to, "blocked.txt")));

        var stayedOpen = false;
        // With an empty target path the form is still shown; the handler closes it so ShowDialog
        // can return.
        WhenShown<FormCopyFileWait>(f => { stayedOpen = true; f.Close(); });
        using (var form = new FormCopyFileWait { FromPath = from, ToPath = "" })
            form.ShowDialog();
        Assert.True(stayedOpen);
    }

    [Fact]
    public void FormDemoMode_shows_the_store_link_which_opens_in_the_browser_or_reports_the_failure()
    {
        // A stand-in browser: the first xdg-open on the PATH opens web pages.
        var opened = Path.Combine(Folder("browser"), "opened.txt");
        var browser = Path.Combine(root, "browser", "xdg-open");
        File.WriteAllText(browser, $"#!/bin/sh\necho \"$1\" > {opened}\n");
        // chmod makes the script executable; without it, starting it as a program would fail.
        System.Diagnostics.Process.Start("chmod", $"+x {browser}").WaitForExit();
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(browser) + Path.PathSeparator + path);
        // The settings file is saved, then replaced with one naming only the shop address; the
        // finally block restores it along with PATH.
        var settings = File.ReadAllText(JalriVio.SettingsFile);
        File.WriteAllText(JalriVio.SettingsFile, "{ \"HARDWARESHOP\": \"https://shop.test/\" }");
        try
        {
            string notice = null, shown = null, failure = null;
            // This runs inside the modal demo form. It reads the notice and the link text and
            // clicks the link through its protected OnLinkClicked. It then waits up to five
            // seconds (100 × 50 ms) for the script to write its file.
            WhenShown<FormDemoMode>(demo =>
            {
                notice = All(demo).OfType<Label>().Single(l => l.Name == "label2").Text;
                var link = All(demo).OfType<WhereToPurchase>().SelectMany(All).OfType<LinkLabel>().Single();
                shown = link.Text;
                Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                for (var wait = 0; wait < 100 && !File.Exists(opened); wait++)
                    Thread.Sleep(50);

                // With PATH pointing only at an empty folder, no browser can start, so the second
                // click must show a message box reporting the failure.
                Environment.SetEnvironmentVariable("PATH", Folder("no browser"));
                WhenShown<Form>(box => { failure = MessageText(box); box.Close(); });
                Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                demo.Close();
            });
            using (var demo = new FormDemoMode())
                demo.ShowDialog();
            Assert.Contains("Demo Edition", notice);
            Assert.Equal("https://shop.test/", shown);
            // Trim drops the newline that echo appends.
            Assert.Equal("https://shop.test/", File.ReadAllText(opened).Trim());
            Assert.Contains("Unable to open", failure);
        }
        finally
        {
            File.WriteAllText(JalriVio.SettingsFile, settings);
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}
