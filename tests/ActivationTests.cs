/*
 * Checks the licence and machine code on a system without Windows activation: every attempt to
 * activate fails, and nothing is written under the activation registry key. The constructor clears
 * the program's registry tree and installs a fresh Activation as the shared instance before each
 * test. Further tests cover the online registration's error event, the ComputerId string round
 * trip, WinSystemInfo without WMI, and a shell command that is stored and read back but not run.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Win32;
using ZenriVel.CommonControls.WinActivation;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls.Tests;

/// <summary>On this machine (not Windows) the licence check keeps everything not activated.</summary>
public class ActivationTests
{
    public ActivationTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test. The
        // false argument keeps DeleteSubKeyTree from throwing when the tree is already gone.
        Registry.CurrentUser.DeleteSubKeyTree(Constants.RALLEREXBaseKeyName, false);
        RALLEREXActivation.Instance = new Activation();
    }

    /// <summary>
    /// This is the path the tests probe to prove that a refused activation stored nothing.
    /// </summary>
    private static string ActivationKey => RALLEREXRegistry.SharedSubKeyName("Activation");

    [Fact]
    public void Activation_is_not_activated_and_supports_nothing()
    {
        var activation = RALLEREXActivation.Instance;
        Assert.Equal("Not activated", activation.FeatureLevelName);
        Assert.False(activation.IsActivated);
        Assert.True(activation.EncryptSaveFiles);
        // Every Supports* property of IActivation is collected by reflection, so one added later
        // is checked without editing the test. NotEmpty keeps Assert.All from passing on an empty
        // list.
        var supports = typeof(IActivation).GetProperties().Where(p => p.Name.StartsWith("Supports")).ToList();
        Assert.NotEmpty(supports);
        Assert.All(supports, p => Assert.False((bool)p.GetValue(activation), p.Name));
    }

    [Fact]
    public void Activation_refuses_tokens_and_offline_keys()
    {
        var activation = RALLEREXActivation.Instance;
        // The token here is 16 characters long, and the call must end with the token-length issue
        // rather than an activation.
        activation.ActivateRALLEREX("0123456789ABCDEF", "Jane Doe", "KEY-1");
        Assert.Equal(Activation.ACTIVATION_ISSUE_AUTH_TOKEN_LEN, activation.ActivationIssue);
        Assert.False(activation.IsActivated);
        Assert.Null(Registry.CurrentUser.OpenSubKey(ActivationKey));

        // The first offline attempt has an empty name and the second has a name; neither activates
        // or creates the key.
        activation.ActivateRALLEREXOffline("12345123451234512345", "", "KEY-1");
        activation.ActivateRALLEREXOffline("12345123451234512345", "Jane Doe", "KEY-1");
        Assert.False(activation.IsActivated);
        Assert.Null(Registry.CurrentUser.OpenSubKey(ActivationKey));

        // An empty name throws ArgumentNullException before anything else. A real name still
        // throws InvalidOperationException because no offline key can be made here.
        Assert.Throws<ArgumentNullException>(() => activation.OfflineRegistrationKey("", "KEY-1"));
        Assert.Throws<InvalidOperationException>(() => activation.OfflineRegistrationKey("Jane Doe", "KEY-1"));
    }

    [Fact]
    public async Task ActivationInet_reports_a_registration_error_when_no_server_answers()
    {
        var inet = new ActivationInet();
        // The handlers record the event texts, so the test can tell which of the two events fired
        // after SendAsync returns.
        string error = null, token = null;
        inet.RegistrationError += (_, e) => error = e.Text;
        inet.AuthTokenReceived += (_, e) => token = e.Text;
        await inet.SendAsync("Jane Doe", "KEY-1", "00", false);
        Assert.False(string.IsNullOrEmpty(error));
        Assert.Null(token);
    }

    [Fact]
    public void ComputerId_matches_its_own_string_and_not_a_changed_one()
    {
        var id = new ComputerId();
        var text = id.ToString();
        // The machine code is ten fields separated by '/', and parsing that text gives an id that
        // matches it.
        Assert.Equal(10, text.Split('/').Length);
        Assert.True(new ComputerId(text).MatchesId(text));

        // The copy starts equal to id; storing new values in five of its parts must make its text
        // stop matching.
        var other = new ComputerId(text);
        other.BIOS.Store("another machine");
        other.CPU.Store("another cpu");
        other.OS.Store("another os");
        other.HardDrive.Store("another disk");
        other.Sound.Store("another card");
        Assert.False(id.MatchesId(other.ToString()));
        Assert.False(id.MatchesId("not an id"));
    }

    [Fact]
    public void WinSystemInfo_knows_the_process_bits_and_leaves_WMI_values_empty_without_WMI()
    {
        ISystemInfo info = new WinSystemInfo();
        // AppBits follows the process, not the OS: 64 in a 64-bit process, otherwise 32.
        Assert.Equal(Environment.Is64BitProcess ? 64 : 32, info.AppBits);
        Assert.Equal("", info.OsName);
        Assert.Empty(info.GraphicsDesc);
    }

    [Fact]
    public void WinShellCommand_stops_at_the_licence_check()
    {
        // The command is stored under the shell-commands key in a subkey named after the sequence
        // key "Lights". TryGetEntry finds it there and returns false for a name with no subkey.
        var key = RALLEREXRegistry.RALLEREXKeyName(ShellCommands.KeyName) + @"\Lights";
        RALLEREXRegistry.SetStringValue(key, ShellCommands.CommandValue, "touch %yyyy%.txt");
        Assert.True(ShellCommands.Instance.TryGetEntry("Lights", out var cmd, out _));
        Assert.Equal("touch %yyyy%.txt", cmd);
        Assert.False(ShellCommands.Instance.TryGetEntry("Nothing", out _, out _));

        // Even with a stored command, Execute gives null, which the test name puts down to the
        // licence check.
        Assert.Null(WinShellCommand.Execute(new Sequence(), NullLogger.Instance));
    }

    /// <summary>
    /// Only CommandKey has a value; it names the registry entry written above, and every field a
    /// command could use is null.
    /// </summary>
    private class Sequence : IShellCommandInfo
    {
        public string CommandKey => "Lights";
        public string MusicAlbum => null;
        public string MusicArtist => null;
        public string MediaFilename => null;
        public string MusicTitle => null;
        public string Author => null;
        public string CreatedAt => null;
        public string Filepath => null;
        public string ModifiedBy => null;
    }
}
