// Stand-in for the Windows registry console tool (reg.exe), which Mono lacks: the four commands
// WinNetworkPrefLoader runs, for keys of the current user, on Mono's registry, with the .reg text
// file format:
//   reg delete "HKEY_CURRENT_USER\key" /f
//   reg copy "HKEY_CURRENT_USER\from" "HKEY_CURRENT_USER\to" /f
//   reg export "HKEY_CURRENT_USER\key" "file.reg" /y
//   reg import "file.reg"
using System.Text;
using Microsoft.Win32;

internal static class Program
{
    /// <summary>
    /// reg.exe also accepts HKCU and other hives; this stub accepts only the full
    /// HKEY_CURRENT_USER\ prefix.
    /// </summary>
    private const string Hive = @"HKEY_CURRENT_USER\";

    private static int Main(string[] args)
    {
        try
        {
            switch (args.Length > 0 ? args[0].ToLowerInvariant() : "")
            {
                case "delete":
                    // /f is not read: the tree is deleted without the confirmation that reg.exe
                    // asks for when /f is missing.
                    Registry.CurrentUser.DeleteSubKeyTree(KeyPath(args[1]));
                    return 0;
                case "copy":
                    // Subkeys are always copied too, whereas reg.exe without /s copies only the
                    // key's own values.
                    using (var from = Registry.CurrentUser.OpenSubKey(KeyPath(args[1])))
                    using (var to = Registry.CurrentUser.CreateSubKey(KeyPath(args[2])))
                        Copy(from ?? throw new ArgumentException("No such key: " + args[1]), to);
                    return 0;
                case "export":
                    var text = new StringBuilder("Windows Registry Editor Version 5.00\r\n");
                    using (var key = Registry.CurrentUser.OpenSubKey(KeyPath(args[1])))
                        Export(key ?? throw new ArgumentException("No such key: " + args[1]), Hive + KeyPath(args[1]), text);
                    File.WriteAllText(args[2], text.ToString(), Encoding.Unicode);
                    return 0;
                case "import":
                    Import(File.ReadAllLines(args[1]));
                    return 0;
                default:
                    Console.Error.WriteLine("reg: unknown command");
                    return 1;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("ERROR: " + e.Message);
            return 1;
        }
    }

    private static string KeyPath(string name) =>
        name.StartsWith(Hive, StringComparison.OrdinalIgnoreCase) ? name.Substring(Hive.Length) : throw new ArgumentException("Only HKEY_CURRENT_USER is kept: " + name);

    private static void Copy(RegistryKey from, RegistryKey to)
    {
        foreach (var name in from.GetValueNames())
            to.SetValue(name, from.GetValue(name), from.GetValueKind(name));
        foreach (var name in from.GetSubKeyNames())
        {
            using var child = from.OpenSubKey(name);
            using var copy = to.CreateSubKey(name);
            Copy(child, copy);
        }
    }

    private static void Export(RegistryKey key, string path, StringBuilder text)
    {
        text.Append("\r\n[").Append(path).Append("]\r\n");
        foreach (var name in key.GetValueNames())
        {
            text.Append('"').Append(Escape(name)).Append("\"=");
            var value = key.GetValue(name);
            // Values that are not int are written as quoted text through Convert.ToString, whereas
            // reg export writes hex(...) lines for binary, multi-string, expandable and qword
            // values.
            text.Append(value is int number ? "dword:" + number.ToString("x8") : "\"" + Escape(Convert.ToString(value)) + "\"").Append("\r\n");
        }
        foreach (var name in key.GetSubKeyNames())
        {
            using var child = key.OpenSubKey(name);
            Export(child, path + @"\" + name, text);
        }
    }

    private static string Escape(string text) => text.Replace(@"\", @"\\").Replace("\"", "\\\"");

    private static void Import(string[] lines)
    {
        RegistryKey key = null;
        try
        {
            foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line.StartsWith("["))
                {
                    key?.Dispose();
                    key = Registry.CurrentUser.CreateSubKey(KeyPath(line.Substring(1, line.Length - 2)));
                }
                else if (line.StartsWith("\"") && key != null)
                {
                    var end = ClosingQuote(line, 1);
                    var name = Unescape(line.Substring(1, end - 1));
                    var value = line.Substring(end + 2);
                    if (value.StartsWith("dword:"))
                        key.SetValue(name, unchecked((int)Convert.ToUInt32(value.Substring(6), 16)), RegistryValueKind.DWord);
                    else
                        key.SetValue(name, Unescape(value.Substring(1, ClosingQuote(value, 1) - 1)));
                }
            }
        }
        finally
        {
            key?.Dispose();
        }
    }

    private static int ClosingQuote(string text, int start)
    {
        for (var i = start; i < text.Length; i++)
        {
            if (text[i] == '\\') i++;
            else if (text[i] == '"') return i;
        }
        throw new FormatException("Unclosed quote: " + text);
    }

    private static string Unescape(string text)
    {
        var result = new StringBuilder();
        for (var i = 0; i < text.Length; i++)
            result.Append(text[i] == '\\' && i + 1 < text.Length ? text[++i] : text[i]);
        return result.ToString();
    }
}
