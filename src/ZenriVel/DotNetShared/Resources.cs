namespace ZenriVel.DotNetShared;

/// <summary>
/// Texts of the shell commands: the message of a failed command, and the %symbols% that a
/// command may hold, which WinShellCommand replaces by the date, the time or a sequence's fields.
/// </summary>
public static class Resources
{
    public const string CommandFailed = "The shell command failed: ";
    public const string ShellToken = "%";
    public const string EscapedShellToken = "%%";

    public const string DayOfMoYshorthand = "%M%";
    public const string DayOfMoYfullname = "%MM%";
    public const string DayOfMolowercase = "%dd%";
    public const string DayOfMoUpcase = "%DD%";
    public const string DayOfYearfullname = "%yyyy%";
    public const string DayOfYearUpcase = "%YYYY%";
    public const string DayOfYearLowercase = "%yy%";
    public const string DayOfWeekfulllname = "%dayofyear%";
    public const string DayLongname = "%date%";
    public const string MonthName = "%month%";
    public const string DayOfWeekName = "%weekday%";
    public const string DayOfWeekName2 = "%dddd%";
    public const string DayOfWeekName3 = "%ddd%";
    public const string DayShortName = "%d%";
    public const string TimName = "%HH%";
    public const string TimNameU = "%H%";
    public const string MinNamel = "%mm%";
    public const string MinNameU = "%m%";
    public const string TimeFullname = "%time%";

    public const string ShortMusicAlbum = "%album%";
    public const string ShortMusicArtist = "%artist%";
    public const string ShortMusicTitle = "%title%";
    public const string FullMusicAuthor = "%author%";
    public const string FullMediaShort = "%mediafile%";
    public const string FullMediaLong = "%mediapath%";
    public const string ShortMediaShort = "%medianame%";
    public const string FullDateTime = "%created%";
    public const string FullSequenceShort = "%sequencefile%";
    public const string FullSequenceLong = "%sequencepath%";
    public const string ShortSequence = "%sequencename%";
    public const string FullAuthor = "%modifiedby%";
}
