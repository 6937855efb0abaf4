/*
 * Holds only const strings, so the compiler copies each value into every assembly that uses it. A
 * changed text therefore reaches other assemblies only when they are rebuilt. The date and time
 * symbols come first, then the sequence symbols. Some differ only in letter case, and each is a
 * whole token closed by ShellToken on both sides.
 */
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

    /// <summary>
    /// %M% (month) and %m% (minute, further down) differ only in case, as do %MM% and %mm%, so they
    /// are told apart only when matching is case-sensitive.
    /// </summary>
    public const string MonthNumber = "%M%";
    public const string MonthTwoDigits = "%MM%";
    public const string DayTwoDigits = "%dd%";
    public const string DayTwoDigitsUpper = "%DD%";
    public const string Year = "%yyyy%";
    public const string YearUpper = "%YYYY%";
    public const string YearTwoDigits = "%yy%";
    public const string DayOfYear = "%dayofyear%";
    public const string LongDate = "%date%";
    public const string MonthName = "%month%";
    public const string Weekday = "%weekday%";
    public const string WeekdayName = "%dddd%";
    public const string WeekdayAbbreviation = "%ddd%";
    public const string DayNumber = "%d%";
    public const string HourTwoDigits = "%HH%";
    public const string HourNumber = "%H%";
    public const string MinuteTwoDigits = "%mm%";
    public const string MinuteNumber = "%m%";
    public const string LongTime = "%time%";

    public const string Album = "%album%";
    public const string Artist = "%artist%";
    public const string Title = "%title%";
    public const string Author = "%author%";
    public const string MediaFile = "%mediafile%";
    public const string MediaPath = "%mediapath%";
    public const string MediaName = "%medianame%";
    public const string Created = "%created%";
    public const string SequenceFile = "%sequencefile%";
    public const string SequencePath = "%sequencepath%";
    public const string SequenceName = "%sequencename%";
    public const string ModifiedBy = "%modifiedby%";
}
