namespace ZenriVel.CommonControls;

/// <summary>
/// The shell commands that sequences run, kept in the registry under the program's key
/// "Shell Commands": one subkey for each command key, holding the command line ("Command") and
/// its window style ("Style", an AppWinStyle).
/// </summary>
public class ShellCommands
{
    public const string KeyName = "Shell Commands";
    public const string CommandValue = "Command";
    public const string StyleValue = "Style";

    public static ShellCommands Instance { get; } = new();

    public bool TryGetEntry(string commandKey, out string cmd, out int style)
    {
        var subkey = RALLEREXRegistry.RALLEREXKeyName(KeyName) + @"\" + commandKey;
        cmd = RALLEREXRegistry.GetStringValue(subkey, CommandValue) ?? string.Empty;
        style = RALLEREXRegistry.GetIntegerValue(subkey, StyleValue);
        return cmd.Length > 0;
    }
}
