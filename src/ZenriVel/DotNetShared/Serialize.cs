using System.Text;

namespace ZenriVel.DotNetShared;

/// <summary>
/// The text form in which strings are stored: quoted, with backslash, quote and control characters
/// escaped, so that any string, null included, comes back as it was.
/// </summary>
public static class Serialize
{
    public static string StringToText(string? value)
    {
        if (value == null)
            return string.Empty;

        var sb = new StringBuilder("\"");
        foreach (var c in value)
        {
            sb.Append(c switch
            {
                '\\' => @"\\",
                '"' => "\\\"",
                '\n' => @"\n",
                '\r' => @"\r",
                '\t' => @"\t",
                _ => c.ToString(),
            });
        }
        return sb.Append('"').ToString();
    }

    public static string? StringFromText(string? text)
    {
        if (string.IsNullOrEmpty(text))
            return null;
        if (text!.Length < 2 || text[0] != '"' || text[^1] != '"')
            return text;

        var sb = new StringBuilder();
        for (var i = 1; i < text.Length - 1; i++)
        {
            var c = text[i];
            if (c == '\\' && i + 1 < text.Length - 1)
            {
                c = text[++i] switch { 'n' => '\n', 'r' => '\r', 't' => '\t', var other => other };
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
