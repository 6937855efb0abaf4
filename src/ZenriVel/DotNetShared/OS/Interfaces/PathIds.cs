namespace ZenriVel.DotNetShared.OS.Interfaces;

/// <summary>
/// The program's folders. The name, with '_' for a path separator, is also the folder's default
/// place below the user data folder.
/// </summary>
public enum PathIds
{
    UserData,
    AppDir,
    AppInstall,
    Applications,
    AudioCache,
    Batch,
    Cache,
    CachedBlogs,
    Clipboard,
    PlaybackCache,
    LocalApplicationData,
    LocalLow,
    Roaming,
}
