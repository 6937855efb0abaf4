// Stand-in for the Mailjet.Api package, which the package registry does not serve: only the
// members LogTransmit calls. It really sends: the request's JSON goes by HTTP POST, with the keys
// as basic authentication, to <base address>/<version>/<resource>. The base address is the
// setting MAILJET_BASE_ADDRESS (an environment variable), else Mailjet's public API.
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Mailjet.Client
{
    public class ResourceInfo
    {
        public ResourceInfo(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }
        public string Version { get; }
    }

    public class MailjetRequest
    {
        public ResourceInfo Resource { get; set; } = null!;
        public JObject Body { get; } = new();

        public MailjetRequest Property(string name, JToken value)
        {
            Body[name] = value;
            return this;
        }
    }

    public class MailjetResponse
    {
        public MailjetResponse(int statusCode, string content)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public int StatusCode { get; }
        public string Content { get; }
        public bool IsSuccessStatusCode => StatusCode >= 200 && StatusCode < 300;
    }

    public class MailjetClient
    {
        private static readonly HttpClient http = new();
        private readonly string credentials;

        public MailjetClient(string apiKey, string secretKey)
        {
            credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(apiKey + ":" + secretKey));
        }

        public static string BaseAddress => Environment.GetEnvironmentVariable("MAILJET_BASE_ADDRESS") ?? "https://api.mailjet.com/";

        public async Task<MailjetResponse> PostAsync(MailjetRequest request)
        {
            var address = new Uri(new Uri(BaseAddress), request.Resource.Version + "/" + request.Resource.Name);
            using var message = new HttpRequestMessage(HttpMethod.Post, address)
            {
                Content = new StringContent(request.Body.ToString(), Encoding.UTF8, "application/json"),
            };
            message.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            using var response = await http.SendAsync(message).ConfigureAwait(false);
            return new MailjetResponse((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }
    }
}

namespace Mailjet.Client.Resources
{
    public static class Send
    {
        public const string Messages = "Messages";
    }

    public static class SendV31
    {
        public static readonly ResourceInfo Resource = new("send", "v3.1");
    }
}
