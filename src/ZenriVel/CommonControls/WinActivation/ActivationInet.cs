/*
 * Registers a license with an activation server and reports the outcome through two events instead
 * of a return value. Create packs the name, license key, computer id, app version and an offline
 * flag into form fields, and SendAsync posts them and reads the reply. Create draws 16 random
 * bytes that act both as the AES IV and, through DeriveKey, as the seed of the AES and HMAC key.
 * The server receives those bytes, each encrypted field and a MAC. SendAsync keeps its
 * CancellationTokenSource in a field so that Cancel can abort a request that is still running.
 */
using System.Security.Cryptography;
using System.Text;

using System.Reflection;

namespace ZenriVel.CommonControls.WinActivation;

#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DotNetShared;
using ZenriVel.CommonControls.PostInstall;
using Microsoft.Extensions.Logging;

#endregion

[Obfuscation(Exclude = false, Feature = "preset(maximum)")]
public class ActivationInet
{
    private readonly ILogger<ActivationInet> logger;
    private readonly Version appVersion;
    /// <summary>
    /// Set at the start of SendAsync and cleared in its finally block, so Cancel has no effect
    /// between calls.
    /// </summary>
    private CancellationTokenSource? okTokenSource;
    private EventHandler<ActivationEventArgs>? AuthTokenReceivedHandler;
    private EventHandler<ActivationEventArgs>? RegistrationErrorHandler;

    /// <summary>
    /// appVersion is read once here, so every later request sends the version captured at
    /// construction.
    /// </summary>
    public ActivationInet()
    {
        logger = Global.LogFactory.CreateLogger<ActivationInet>();
        TimeOut = 5000;
        appVersion = PostInstall.AppVersion;
    }

    public event EventHandler<ActivationEventArgs>? AuthTokenReceived
    {
        // Compare-and-swap loop: it combines the handler into the list read last and stores the
        // result only if no other thread replaced the field meanwhile. Otherwise CompareExchange
        // returns the newer list and the loop retries with it.
        add
        {
            EventHandler<ActivationEventArgs>? previous;
            EventHandler<ActivationEventArgs>? current = AuthTokenReceivedHandler;
            do
            {
                previous = current;
                EventHandler<ActivationEventArgs>? updated = (EventHandler<ActivationEventArgs>)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref AuthTokenReceivedHandler, updated, previous);
            }
            while ((object?)current != previous);
        }
        // Same retry pattern as add. Delegate.Remove returns null once the last handler is gone,
        // which leaves the event empty.
        remove
        {
            EventHandler<ActivationEventArgs>? previous;
            EventHandler<ActivationEventArgs>? current = AuthTokenReceivedHandler;
            do
            {
                previous = current;
                EventHandler<ActivationEventArgs>? updated = (EventHandler<ActivationEventArgs>?)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref AuthTokenReceivedHandler, updated, previous);
            }
            while ((object?)current != previous);
        }
    }

    public event EventHandler<ActivationEventArgs>? RegistrationError
    {
        // Same compare-and-swap loop as the AuthTokenReceived accessors, applied to the error
        // handler list.
        add
        {
            EventHandler<ActivationEventArgs>? previous;
            EventHandler<ActivationEventArgs>? current = RegistrationErrorHandler;
            do
            {
                previous = current;
                EventHandler<ActivationEventArgs>? updated = (EventHandler<ActivationEventArgs>)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref RegistrationErrorHandler, updated, previous);
            }
            while ((object?)current != previous);
        }
        // Same compare-and-swap removal as AuthTokenReceived, applied to the error handler list.
        remove
        {
            EventHandler<ActivationEventArgs>? previous;
            EventHandler<ActivationEventArgs>? current = RegistrationErrorHandler;
            do
            {
                previous = current;
                EventHandler<ActivationEventArgs>? updated = (EventHandler<ActivationEventArgs>?)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref RegistrationErrorHandler, updated, previous);
            }
            while ((object?)current != previous);
        }
    }

    public int TimeOut { get; set; }

    /// <summary>
    /// Feeds the salt and then the seed into one SHA-256 stream 4096 times and returns the 32-byte
    /// digest, which serves as an AES-256 key and as the HMAC key. For a 16-byte seed and a salt of
    /// length S, 4096 × (S + 16) bytes are hashed, and the same seed always yields the same key.
    /// </summary>
    private static byte[] DeriveKey(byte[] seed)
    {
        var salt = Encoding.ASCII.GetBytes("ACTIVATION_SALT_PLACEHOLDER");
        using var sha = SHA256.Create();
        sha.Initialize();
        for (int i = 0; i < 4096; i++)
        {
            sha.TransformBlock(salt, 0, salt.Length, null, 0);
            sha.TransformBlock(seed, 0, seed.Length, null, 0);
        }
        // Finalises the hash with no further input; Hash is only available after this call.
        sha.TransformFinalBlock(salt, 0, 0);
        return sha.Hash ?? throw new InvalidOperationException(
                   ("Sgq0XowpQxJZFq2iXeWMzfjBoAvNRzdpQ9ZRqDFpxy1ua2TveFODqk7kMqNh6AXv3xO99o2o6fHbsV" +
                           "D3qlcDDVfWoDzFaCPSpP2uxCMoMTMIP3aGXp9Op3gyLFjP62ljUHEBSM9mtzkIGUvloN3QkkbFSzNm" +
                           "jDVdBqAKvE25aZXyg0eBkPqWK8KGiSCtgCe2rWVIZAaBykvbpmmJaBlK3GTKsTNpFZk29rufYtM3nm" +
                           "VDYSAD5oW5LnQaJBhjF7I7aIp5W7dkHceWs2fQqU2tKaddi7PTqgEVmJmf4IXH5muLqiK5b1caeMjN" +
                           "rSbOnHr9VSFUwpM0Yy4oAodjgxUqPrPZB2clqBuYZEZKvlFzv9kWgaA0WudVmmz468xlg3A97oAW5y" +
                           "qMbNh8gcU8SHhyvuL6qDv5DJguxjFDMESKZu68tkZ3n6jpK5mrgRiGXPiMaUGVUiHF94dWyKZDFN9x" +
                           "KCwsgASS2C19vAQDrV64YZqzPRUBp24iBolFq86PXM4PLvBZrL23theHttTLNLGvDcNBgOrvaNGbSn" +
                           "K6dDEkMwaYNWL4QEKFde04vPeEiVFa5m8Ep9rxevXRknk2VBchi0"));
    }

    /// <summary>
    /// Does nothing when no SendAsync is running, because the field is then null. Otherwise a send
    /// still waiting on the token ends in an OperationCanceledException, which SendAsync reports as
    /// a registration error.
    /// </summary>
    public void Cancel()
    {
        okTokenSource?.Cancel();
    }

    /// <summary>
    /// A failure in any step lands in the catch block, which logs the exception and raises
    /// RegistrationError with its message instead of throwing to the caller. This covers a
    /// non-success status rejected by EnsureSuccessStatusCode and cancellation.
    /// </summary>
    public async Task SendAsync(string name, string licenseKey, string computerId, bool offline)
    {
        try
        {
            okTokenSource = new CancellationTokenSource();

            var postData = Create(name, licenseKey, computerId, offline);
            var request = new HttpRequestMessage(HttpMethod.Post, ("1P9RRoFRoDGwMrko20S1Bup22Q7Kjj3GbgYyeGxs21vgOsT4oBNNo2cj886oSxpU3oRmbY0d6xSm3P" +
                "DuLUvvCdqfS5mTFQdItL2GFyeDhokG5BgbJGxrc"))
            {
                Content = new FormUrlEncodedContent(postData)
            };
            var response = await DotNetShared.Online.OnlineClient.Instance.HttpClient.SendAsync(request, okTokenSource.Token)
                                             .ConfigureAwait(false);
            if (response == null)
                throw new InvalidDataException(("f6ceO0yetPpdpFNiL0y5HBvFlLOP6dQbipfIHppL6GptAK30kicp1XhEAYMxEAv22RvuchrWrsoMPa" +
                                                     "qI9yRkvJi5eGtMBNx6FbzZJRqOwOCZWrKpuq3b16Q1ev2147UF77BW84IPiFmzwtjw9WiyfhIuqmmf" +
                                                     "bwS2Li2BkvBsUxxBGABvSTlII4Knigjf6YEBLeNd3BQ2qGxsDAU0F7DCn8ReAgeflM5cj8r9AamrWQ" +
                                                     "s0qzbq51JJRvj35WzrykCiMaVai328iw6P4pYZ3cPIfJ1C8CEoQjjo2xOAwAUUt2ShD7D6SlOaXHjV" +
                                                     "N9sCZ3wDPxU9lUiZIx3oN0xaO3MqJX9uQrnGU96oStts03Te4oOPezzrWS33Mmmg6jM6y7GWLH6tTs" +
                                                     "AJmnhyu3wOG"));

            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            logger.LogInformation(("WJSAfQSzijsomoldvRPtIn0QW756XgfFDaT3CQdJVm9z0EhOL4Fd0YjJjOhVPiBlYjcFJbeR9YozP9l9" +
                "cA4Vw3r8VgraGfzrK7OrUE95YSAO6xewsorb5JX9n6CrWYl17oUWSG0O4mz5qC8HV14aVNYkLshazz" +
                "mfMTlDTycABU") + response.Version + ("WJSAfQSzijswMEw2rRMamhYtMFwe0nz3XuQN8rXlrSY8sse7ZgnIxiT572dTWWKY0m69PNyw1B2GpE" +
                "my3ztgzzTsyd2vjSiZAsY98Pza3uACoVxaf28L9dMwvh6GIFhgCsyy2RO8GxMDMwCTg") + (int)response.StatusCode + ("WJSAfQSzijswMEw2rRMamhYtMFwe0nz3XuQN8rXlrSY8sse7ZgnIxiT5gwilyWOF7MqMsrrbZKdVOY" +
                    "nZKUeK6sUsiFZOpR7Vt6u8YIbMK7ZS6ntPeMm18oIv7dO1f4Z1NyXV5PWwG6PqQbVhGW30YieAeUHg" +
                    "hiDyfUhjc7r5WjmUkFojB0JFDcB0OJpzQ92Qeuas3iqUptEpE3j35cHvMTL7mgYF2lahjZXQZvIaCt" +
                    "MV6LtaldGoFcARCgs2WbjpaAy7") + response.ReasonPhrase, Array.Empty<object>());
            response.Dispose();
            if (string.IsNullOrEmpty(result))
                throw new InvalidDataException(("f6ceO0yetPpdpFNiL0y5HBvFlLOP6dQbipfIHppL6GptAK30kicp1XhEAYMxEAv22RvuchrWrsoerB" +
                "zSYKsVn5lO1BfmomokdPVbL0S9wYJHrI60U4SYK8ISJYc6lLrHN9jMCZ7AIZzhcSLyJv5tZCuLWjmn" +
                "N7BiSRZ3Vq0k0awZuOrRq7XkNMN9zc71pQ9KN3swLHaVgxHMz7FNvugoj7mE5d4tLOL9i1BUc8KcbVc" +
                "8uL7ycjAokq9rnAP7zzuSWf2mtzlDOr5RkPlzybVOfCSlMJQeaA3MWIehzqFN4KKXufaBV"));

            // The reply is line-based: the first line is a status marker and the remaining lines
            // are payload. A two-line reply made of the success marker and a token raises
            // AuthTokenReceived with that token. A trailing newline adds an empty third element,
            // which sends the reply to the final error branch.
            string[] results = result.Split(new[] { "\n" }, StringSplitOptions.None);
            if (results.Length < 1)
                throw new InvalidDataException(("f6ceO0yetPmUYYWMg9bm9HBqGwXhCmAXJEyQMX4PlZsWbkeTDIcVoNBTbz3CzKhu02hEeDuTsF2yx" +
                                                     "ZHnsEpNl1YlCSgbUR82RcKTFA9fO8Lr8oXWVXPZIFYnz4wVa8Wkffw2ZC4iH9Nr5yliWk"));

            // Error marker: every line after the first is appended to the message, each followed
            // by a newline. If they are all empty, size stays 0 and a fixed text is used instead.
            if (results[0] == ("PPLjyoUJzkVaAi46OV"))
            {
                int size = 0;
                var sb = new StringBuilder();
                for (int i = 1; i < results.Length; i++)
                {
                    size += results[i].Length;
                    sb.AppendLine(results[i]);
                }

                string error = size > 0 ? sb.ToString() : ("c8VIGjjvkaPT2xbVoqXGwRgCNyE");

                OnRegistrationError(("6T5IMQWfTN1Ns2ahS4FyXlgGjR2aRQGlTYblNN7eyVmqFOFe4Ej") + error);
            }
            else if (results[0] == ("qw499BdmEnqGo0PBIIEIeY") && results.Length == 2)
            {
                OnAuthTokenReceived(results[1]);
            }
            else
            {
                // Reached for any other first line, or for the success marker without exactly one
                // following line.
                OnRegistrationError(("AQ9TcV72NRkWd6SVVnh9EcpYVs1uIHCbrR4Zvq6Kp5P1IzKsQTU24zF0yn6WCVoFwJ8o0lJxvlgy3J" +
                    "iOSsrMSk5EQxBqq5heaq4ZcXGI"));
            }
        }
        catch (Exception err)
        {
            logger.LogError(("XjrbbwNqusT4CxvdbhAQpdAsWyvpsDdsYke6C1xDHlXMVUrdDsWopVgX11DT3Lt4") + err);
            OnRegistrationError(err.Message);
        }
        finally
        {
            // Clearing the field after disposing keeps Cancel from calling into a disposed source.
            okTokenSource?.Dispose();
            okTokenSource = null;
        }
    }

    /// <summary>
    /// Runs on whatever thread SendAsync is on at that point; because of ConfigureAwait(false),
    /// this may not be the caller's context.
    /// </summary>
    protected virtual void OnAuthTokenReceived(string authToken)
    {
        AuthTokenReceivedHandler?.Invoke(this, new ActivationEventArgs(authToken));
    }

    /// <summary>
    /// Virtual so that a subclass can intercept error messages. The handler list is read once, so
    /// concurrent unsubscription cannot cause a null call.
    /// </summary>
    protected virtual void OnRegistrationError(string errorMessage)
    {
        RegistrationErrorHandler?.Invoke(this, new ActivationEventArgs(errorMessage));
    }

    /// <summary>
    /// Builds the form fields. Each of the eight strings is UTF-16 encoded and appended to one
    /// buffer, and its byte offset is recorded in rawLen and its byte count in strLen. For example,
    /// with name "Bob" the leading "1" takes bytes 0–1 and the name takes offset 2 with length 6.
    /// </summary>
    private Dictionary<string, string> Create(string name, string licenseKey, string computerId, bool offline)
    {
        var ret = new Dictionary<string, string>();
        var data = new byte[16];
        // These 16 random bytes are both the IV and the key seed, and they are sent as hex in the
        // first field so that each request uses fresh values.
        using (var random = RandomNumberGenerator.Create()) random.GetBytes(data);
        byte[]? sig = DeriveKey(data);

        string[] loadIn =
        {
            ("1"),
            name,
            licenseKey,
            computerId,
            appVersion.Major.ToString(),
            appVersion.Minor.ToString(),
            appVersion.Revision.ToString(),
            offline ? ("HkZoGoTealsuOgrQDBRBE5Ke") : ("uOx4hOyPlgMhnCxb8vwYQWWjd"),
        };
        var rawLen = new int[loadIn.Length];
        var strLen = new int[loadIn.Length];
        var combined = new List<byte>();
        var totalLen = 0;
        for (int i = 0; i < loadIn.Length; i++)
        {
            totalLen += loadIn[i].Length;
            byte[]? temp = Encoding.Unicode.GetBytes(loadIn[i]);
            rawLen[i] = combined.Count;
            strLen[i] = temp.Length;
            combined.AddRange(temp);
        }

        // CFB with 8-bit feedback and no padding works as a stream cipher. The ciphertext is
        // exactly as long as the plaintext and byte n encrypts plaintext byte n, so the recorded
        // offsets still mark each field's bytes in encrypted.
        using var Key = Aes.Create();
        Key.Key = sig;
        Key.IV = data;
        Key.Mode = CipherMode.CFB;
        Key.FeedbackSize = 8;
        Key.Padding = PaddingMode.None;

        using var enc = Key.CreateEncryptor();
        var t = combined.ToArray();
        var encrypted = enc.TransformFinalBlock(t, 0, t.Length);


        ret.Add(("PsFUOWvShFq7sJTiCHXjJXZwjTU88HUe"), TextUtils.ByteArrayToHexString(data, string.Empty, 0, 99999));
        // Adds one field per input, named with the prefix plus i + 2, so the eight inputs get
        // suffixes 2 through 9. Each value is the hex of that input's ciphertext slice, selected
        // by its offset and byte count.
        for (int i = 0; i < loadIn.Length; i++)
        {
            ret.Add($"{(("JZraVyq4WUAlOMomgQPPXp2")) + (i + 2)}",
                TextUtils.ByteArrayToHexString(encrypted, string.Empty, rawLen[i], strLen[i]));
        }

        // MAC over the whole ciphertext using the same derived key. It is added under the
        // random-bytes field name plus a suffix.
        using var hmac = new HMACSHA256(sig);
        hmac.Initialize();
        hmac.TransformFinalBlock(encrypted, 0, encrypted.Length);

        byte[]? Hash = hmac.Hash;
        if (Hash is not null)
        {
            ret.Add(("PsFUOWvShFq7sJTiCHXjJXZwjTU88HUe") + ("KzkJmFECYtb4f"), TextUtils.ByteArrayToHexString(Hash, string.Empty, 0, 99999));
        }

        return ret;
    }


    /// <summary>
    /// Carries one string to handlers: the token for AuthTokenReceived or the message for
    /// RegistrationError.
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
        private readonly string text;

        public ActivationEventArgs(string text)
        {
            this.text = text;
        }

        public string Text => text;
    }
}
