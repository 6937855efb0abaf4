namespace ZenriVel.DotNetShared.Shows;

/// <summary>Which rendering of a sequence is played: a quick sketch, a preview or the full one.</summary>
public enum PlaybackDisposition
{
    Full,
    Sketch,
    PreView,
}
