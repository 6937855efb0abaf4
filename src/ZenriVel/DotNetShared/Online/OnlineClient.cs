using System.Net.Http;

namespace ZenriVel.DotNetShared.Online;

/// <summary>The one HttpClient the programs share.</summary>
public class OnlineClient
{
    public static OnlineClient Instance { get; } = new();

    public HttpClient HttpClient { get; } = new();
}
