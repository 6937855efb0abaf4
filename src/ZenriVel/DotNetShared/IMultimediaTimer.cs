namespace ZenriVel.DotNetShared;

/// <summary>A timer that raises Elapsed at its interval, repeatedly while AutoReset is set.</summary>
public interface IMultimediaTimer : IDisposable
{
    event EventHandler? Elapsed;

    bool AutoReset { get; set; }

    bool Enabled { get; }

    int Interval { get; set; }

    void Start();

    void Stop();
}
