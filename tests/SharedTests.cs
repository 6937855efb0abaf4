/*
 * Checks shared settings and utilities against a clean per-user registry. It covers settings
 * persistence, colour conversion and text escaping, directory and file-name building, file filters
 * and path shortening, saved form placement, the help file, and a timer. The constructor clears
 * the registry tree and installs a fresh global path object, and SetDirectory writes one path
 * setting directly under the shared key. Several checks write through one object and read through
 * a new one, so they test what reaches the registry rather than values cached in memory.
 */
using Microsoft.Win32;
using SkiaSharp;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.OS.Interfaces;
using ZenriVel.DotNetShared.Shows;
using static ZenriVel.CommonControls.Tests.Ui;

namespace ZenriVel.CommonControls.Tests;

public class SharedTests
{
    public SharedTests()
    {
        Registry.CurrentUser.DeleteSubKeyTree(Constants.RALLEREXBaseKeyName, false);
        Global.ElsaRallerex = new ElsaRallerex();
    }

    private static void SetDirectory(PathIds id, string path) =>
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedKeyName, RALLEREXRegistry.GetRegistryKey(id), path);

    [Fact]
    public void RALLEREXRegistry_writes_settings_that_a_new_instance_reads_back()
    {
        // A new instance on an empty registry reports the defaults: telemetry not chosen,
        // ascending row order and a blue foreground.
        var settings = new RALLEREXRegistry();
        Assert.Equal(TelemetryOptions.Uninitialized, settings.TelemetryOption);
        Assert.Equal(MotionRowOrder.Ascending, settings.MotionRowOrder);
        Assert.Equal(SKColors.Blue, settings.CustomForeColor);
        var changed = new List<string>();
        // Of the setters called below, only MotionRowOrder raises PropertyChanged, so the list
        // must end up holding just that one name.
        settings.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        settings.MotionRowOrder = MotionRowOrder.Descending;
        settings.TelemetryOption = TelemetryOptions.On;
        settings.ForcePostInstallUpdate = true;
        settings.DefaultCustomBulbColor = new SKColor(1, 2, 3, 4);
        settings.SaveWaveColors(SKColors.Red, SKColors.Black, new SKColor(0, 0, 255), true, "Rainbow");
        // Writing the shared network id directly makes NetworkKey read as the prefix plus that id,
        // "NetworkABC".
        RALLEREXRegistry.SetStringValue(RALLEREXRegistry.SharedSubKeyName(Constants.NetworkSubKey), Constants.NetworkIdKey, "ABC");

        Assert.Equal(new[] { nameof(RALLEREXRegistry.MotionRowOrder) }, changed);
        // Reading from a second instance, through both the ISettings interface and the concrete
        // type, shows the values were stored and not just held by the first object.
        ISettings read = new RALLEREXRegistry();
        var again = (RALLEREXRegistry)read;
        Assert.Equal(TelemetryOptions.On, read.TelemetryOption);
        Assert.Equal(MotionRowOrder.Descending, again.MotionRowOrder);
        Assert.True(again.ForcePostInstallUpdate);
        Assert.Equal(new SKColor(1, 2, 3, 4), again.DefaultCustomBulbColor);
        // SaveWaveColors stores the foreground, background and marker colours together with the
        // spectrogram flag and scheme name in one call.
        Assert.Equal((SKColors.Red, SKColors.Black, new SKColor(0, 0, 255)), (again.CustomForeColor, again.CustomBackColor, again.CustomMarkerColor));
        Assert.True(again.UseSpectrogramColors);
        Assert.Equal("Rainbow", again.SpectrogramColorScheme);
        Assert.Equal("NetworkABC", RALLEREXRegistry.NetworkKey);
    }

    [Fact]
    public void ColorUtils_reads_S4_colours_as_COLORREF_and_Serialize_round_trips()
    {
        // S4 colours use COLORREF order 0x00BBGGRR, so 0xFF0000 sets the blue byte, and red
        // converts to 0x0000FF.
        Assert.Equal(SKColors.Blue, ColorUtils.FromS4Color(0xFF0000));
        Assert.Equal(0x00FF, ColorUtils.ToS4Color(SKColors.Red));
        // SKColor(uint) takes ARGB, here alpha 0x11, red 0x22, green 0x33 and blue 0x44, and
        // ToArgb32 followed by FromArgb must give back the same colour.
        Assert.Equal(new SKColor(0x11223344), ColorUtils.FromArgb(ColorUtils.ToArgb32(new SKColor(0x11223344))));
        // Escaping must survive quotes, a backslash path, a newline and a tab; the ?? fallback
        // accepts a null result for the empty string.
        foreach (var text in new[] { "", "plain", "a \"quoted\" C:\\path\nline\ttab" })
            Assert.Equal(text, Serialize.StringFromText(Serialize.StringToText(text)) ?? "");
    }

    [Fact]
    public void ElsaRallerex_finds_each_directory_and_builds_names_from_them()
    {
        var elsa = new ElsaRallerex();
        // With no registry value, GetDirectory returns null, while GetDirectoryOrDefault falls
        // back to a folder under the default user data directory.
        Assert.Null(elsa.GetDirectory(PathIds.UserData));
        Assert.Equal(Path.Combine(elsa.DefaultUserDataDirectory, "AudioCache"), elsa.GetDirectoryOrDefault(PathIds.AudioCache));

        var root = Path.Combine(Path.GetTempPath(), "elsa");
        // Sets every path id to root\<id name>, then checks that each one reads back unchanged.
        foreach (PathIds id in Enum.GetValues(typeof(PathIds)))
            SetDirectory(id, Path.Combine(root, id.ToString()));
        foreach (PathIds id in Enum.GetValues(typeof(PathIds)))
            Assert.Equal(Path.Combine(root, id.ToString()), elsa.GetDirectory(id));

        var userData = Path.Combine(root, "UserData");
        // Named files are built inside their folders: the schedule in UserData, clipboard names
        // with .galaxy in Clipboard, and a movie's SuperStar file in Batch, named from the movie's
        // base name.
        Assert.Equal(Path.Combine(userData, "weeklyschedule.txt"), elsa.WeeklyScheduleFilepath);
        Assert.Equal(Path.Combine(root, "Clipboard", "copy.galaxy"), elsa.ClipboardName2Path("copy"));
        Assert.Equal(Path.Combine(root, "Batch", "movie.superstar"), elsa.SuperStarFileFromMovieFile("/x/movie.mp4"));
        // MakeRelative strips the folder, and FilepathToText followed by FilepathFromText
        // round-trips a name that contains a space.
        Assert.Equal("song.rxseq", elsa.MakeRelative(Path.Combine(userData, "song.rxseq"), PathIds.UserData));
        Assert.Equal(Path.Combine(userData, "a b.rxseq"),
            elsa.FilepathFromText(elsa.FilepathToText(Path.Combine(userData, "a b.rxseq"), PathIds.UserData), PathIds.UserData));

        // The playback name goes in Cache\Playback\RALLEREX and is built from the source file
        // name, the flags in hex (0x1f gives 1f), a dash, the number 2, and .gls.wav for the
        // Sketch disposition.
        var playback = elsa.GetPlaybackFilename(Path.Combine(root, "PlaybackCache", "song.rxseq"), false, new Flags32(0x1f), 2, PlaybackDisposition.Sketch);
        Assert.Equal(Path.Combine(root, "Cache", "Playback", "RALLEREX", "song.rxseq") + "1f-2.gls.wav", playback);
        // The 300-character name is replaced by the SHA-256 of the lower-cased path in UTF-16 plus
        // .wav, while a short absolute path is kept with its leading separator dropped.
        var longName = Path.Combine(root, "PlaybackCache", new string('x', 300) + ".mp3");
        var hashed = elsa.CanonizedAudioFilename(longName);
        Assert.Equal(Path.Combine(root, "Cache", "Audio", TextUtils.Sha256(longName.ToLowerInvariant(), System.Text.Encoding.Unicode)) + ".wav", hashed);
        Assert.Equal(Path.Combine(root, "Cache", "Audio", "srv/media/tune.mp3") + ".wav", elsa.CanonizedAudioFilename("/srv/media/tune.mp3"));
        // Pages on the default server are cached under CachedBlogs by the part of the address
        // after the server.
        Assert.Equal(Path.Combine(root, "CachedBlogs", "blog/post-7.html"), elsa.GetOfflinePath(ElsaRallerex.RALLEREXServerDefault + "/blog/post-7.html"));
    }

    [Fact]
    public void ElsaRallerex_filters_and_shortened_paths()
    {
        var elsa = new ElsaRallerex();
        // The two flags choose which file types are offered: both off gives an empty filter, and
        // both on gives three name-pattern pairs, counted as half the |-separated parts.
        Assert.Equal(FileFilters.All_Files, elsa.SequenceFileFilter(true, false));
        Assert.Equal("RALLEREX Native|*.rxseq|All Files|*.*", elsa.SequenceFileFilter(false, true));
        Assert.Equal(string.Empty, elsa.SequenceFileFilter(false, false));
        Assert.Equal(3, elsa.SequenceFileFilter(true, true).Split('|').Length / 2);
        Assert.Equal("WAV Files (*.wav)|*.wav|MP3 Files (*.mp3)|*.mp3", elsa.SupportedMediaFileFilter(true, true));
        // With only the second flag set, the media filter has four name-pattern pairs.
        Assert.Equal(4, elsa.SupportedMediaFileFilter(false, true).Split('|').Length / 2);

        // A short path comes back unchanged. A long one is cut to the limit with \... in place of
        // leading folders, keeping the last folders and the file whole. The result uses
        // backslashes even for a path written with slashes.
        Assert.Equal("/short/file.wav", elsa.ShortenPathname("/short/file.wav"));
        var shortened = elsa.ShortenPathname("/music/" + new string('a', 40) + "/album/" + new string('b', 20) + "/track.wav", 50);
        Assert.EndsWith(@"\...\album\" + new string('b', 20) + @"\track.wav", shortened);
        Assert.True(shortened.Length <= 50);
        // This case requires only the length limit, and passes the result as the failure message.
        var middleKept = elsa.ShortenPathname("/a/" + new string('b', 30) + "/cc/" + new string('e', 21) + "/ff/g.wav", 30);
        Assert.True(middleKept.Length <= 30, middleKept);
    }

    [Fact]
    public void FormBase_restores_a_saved_location_size_and_splitter_in_a_new_form()
    {
        // Form positions are saved below this key, with one subkey per SaveLocationId.
        FormBase.RegistryKey = RALLEREXRegistry.RALLEREXKeyName("Windows");
        using (var form = NewForm())
        {
            form.Show();
            // The bounds and splitter are changed after Show; closing the form records them, and
            // SaveFormLocations then writes them to the registry.
            form.Bounds = new Rectangle(120, 90, 500, 300);
            ((SplitContainer)form.Controls[0]).SplitterDistance = 125;
            form.Close();
        }
        FormBase.SaveFormLocations();
        // Clear, together with resetting the private static locationDataLoaded flag, makes the
        // next form read from the registry rather than from data already in memory.
        FormBase.Clear();
        typeof(FormBase).GetField("locationDataLoaded", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!.SetValue(null, false);

        using (var key = Registry.CurrentUser.OpenSubKey(FormBase.RegistryKey + @"\editor"))
            Assert.Equal("120, 90", key?.GetValue("Location"));

        using var again = NewForm();
        again.Show();
        Assert.Equal(new Rectangle(120, 90, 500, 300), again.Bounds);
        var split = (SplitContainer)again.Controls[0];
        // The restored splitter distance is accepted anywhere from 120 to 130 rather than exactly
        // 125.
        Assert.InRange(split.SplitterDistance, 120, 130);
    }

    [Fact]
    public void FormBase_saves_nothing_without_a_RegistryKey()
    {
        // With no key set, neither closing a form nor SaveFormLocations may create the base
        // registry key.
        FormBase.RegistryKey = null;
        using (var form = NewForm())
        {
            form.Show();
            form.Close();
        }
        FormBase.SaveFormLocations();
        Assert.Null(Registry.CurrentUser.OpenSubKey(Constants.RALLEREXBaseKeyName));
    }

    private static FormBase NewForm()
    {
        // A Manual start position makes the form use its Location as set, so restored bounds are
        // not replaced by automatic placement.
        var form = new FormBase { SaveLocationId = "editor", StartPosition = FormStartPosition.Manual };
        form.Controls.Add(new SplitContainer { Name = "split", Dock = DockStyle.Fill });
        return form;
    }

    [Fact]
    public void CalvoTo_warns_when_the_help_file_is_missing_and_opens_it_when_present()
    {
        var help = CalvoTo.Instance;
        // The help file is expected next to the executable; deleting it makes the chapter request
        // show a warning box instead of opening help.
        Assert.Equal(Path.Combine(Application.StartupPath, "ValnoNo.chm"), help.Filename);
        File.Delete(help.Filename);
        string warning = null;
        WhenShown<Form>(box =>
        {
            warning = MessageText(box);
            box.Close();
        });
        help.ShowHelpChapter(CalvoTo.Chapter.RALLEREX_SEQUENCER);
        Assert.Contains("Cannot locate the help file", warning);

        // Any file at that path makes the existence check pass; the finally block deletes it again
        // so later runs start without it.
        File.WriteAllText(help.Filename, "help");
        try
        {
            Assert.True(help.CheckHelpFileExistence());
        }
        finally
        {
            File.Delete(help.Filename);
        }
    }

    [Fact]
    public void MultimediaTimer_ticks_at_its_interval_once_or_repeatedly_until_stopped()
    {
        // A 20 ms interval over 300 ms gives about 15 ticks; the accepted range of 5 to 16 allows
        // for start-up delay and scheduling.
        using var timer = new MultimediaTimer(20);
        var ticks = 0;
        timer.Elapsed += (_, _) => Interlocked.Increment(ref ticks);
        timer.Start();
        Assert.True(timer.Enabled);
        Thread.Sleep(300);
        timer.Stop();
        Assert.False(timer.Enabled);
        var stoppedAt = ticks;
        Assert.InRange(stoppedAt, 5, 16);
        // No tick may arrive after Stop.
        Thread.Sleep(100);
        Assert.Equal(stoppedAt, ticks);

        ticks = 0;
        // With AutoReset false, one Start must give exactly one tick during 200 ms, which spans
        // ten intervals.
        timer.AutoReset = false;
        timer.Start();
        Thread.Sleep(200);
        Assert.Equal(1, ticks);
    }
}
