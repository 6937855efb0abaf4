using System.Security.Cryptography;
using System.Text;

namespace ZenriVel.DotNetShared;

public static class TextUtils
{
    /// <summary>The SHA-256 hash of the text in the given encoding, as upper-case hex.</summary>
    public static string Sha256(string text, Encoding encoding)
    {
        using var sha = SHA256.Create();
        return string.Concat(sha.ComputeHash(encoding.GetBytes(text)).Select(b => b.ToString("X2")));
    }
}
