using System.Security.Cryptography;
using System.Text;

namespace ZenriVel.DotNetShared;

public static class TextUtils
{
    /// <summary>The SHA-256 hash of the text in the given encoding, as upper-case hex.</summary>
    public static string Sha256(string text, Encoding encoding)
    {
        using var sha = SHA256.Create();
        return sha.ComputeHash(encoding.GetBytes(text)).ByteArrayToHexString();
    }

    /// <summary>The bytes written as pairs of hex digits; throws FormatException on anything else.</summary>
    public static byte[] HexStringToByteArray(this string hex)
    {
        if (hex.Length % 2 != 0)
            throw new FormatException("A hex string needs two digits a byte.");
        var bytes = new byte[hex.Length / 2];
        for (var i = 0; i < bytes.Length; i++)
            bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
        return bytes;
    }

    /// <summary>
    /// Up to <paramref name="max"/> bytes from index <paramref name="start"/> as upper-case hex,
    /// the pairs joined by <paramref name="separator"/>.
    /// </summary>
    public static string ByteArrayToHexString(this byte[] bytes, string separator = "", int start = 0, int max = int.MaxValue)
    {
        var count = Math.Min(max, bytes.Length - start);
        return string.Join(separator, bytes.Skip(start).Take(count).Select(b => b.ToString("X2")));
    }
}
