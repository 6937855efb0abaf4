namespace ZenriVel.DotNetShared;

/// <summary>The sequence whose shell command runs, and the fields its command may name.</summary>
public interface IShellCommandInfo
{
    string CommandKey { get; }
    string? MusicAlbum { get; }
    string? MusicArtist { get; }
    string? MediaFilename { get; }
    string? MusicTitle { get; }
    string? Author { get; }
    string? CreatedAt { get; }
    string? Filepath { get; }
    string? ModifiedBy { get; }
}
