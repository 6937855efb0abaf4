/*
 * Runs a stored shell command for a sequence on Windows. Execute looks up the command text and
 * window style by the sequence's command key, then splits the text into Windows-style arguments
 * with SplitArguments. It fills in the tokens in each argument with CalcSymbols, using the current
 * time and the sequence's fields, and quotes each argument again with QuoteArgument before joining
 * them with spaces and launching. A missing capability, a missing entry, an empty command and a
 * successful launch all return null; only a failed launch returns text, an error message.
 */
using ZenriVel.DotNetShared;
using ZenriVel.CommonControls.WinActivation;
using Microsoft.Extensions.Logging;
using Microsoft.VisualBasic;
using System.Text;

namespace ZenriVel.CommonControls;

public static class WinShellCommand
{
    public static string? Execute(IShellCommandInfo sequence, ILogger logger)
    {
        // This is checked first, so nothing is looked up or launched when the activation does not
        // allow shell commands.
        if(!RALLEREXActivation.Instance.SupportsShellCommands)
            return null;

        // style is the stored window style, passed to the launch as an AppWinStyle.
        if(!ShellCommands.Instance.TryGetEntry(sequence.CommandKey, out var cmd, out var style))
            return null;
        if(string.IsNullOrEmpty(cmd))
            return null;
        
        // Each argument of the command is filled in and quoted on its own, so a sequence's fields
        // stay inside the argument that names them.
        var symbolized = string.Join(" ", SplitArguments(cmd).Select(arg => QuoteArgument(CalcSymbols(arg, sequence))));
        string? error = null;
        try
        {
            // Interaction.Shell does not wait for the program by default, so only a failure to
            // start it is caught here, not the program's own result.
            Interaction.Shell(symbolized, (AppWinStyle)style);
        }
        catch(Exception err)
        {
            // The log records the stored command template, not the filled-in line.
            logger.LogError(err, "Failed executing shell command {cmd}", cmd);
            // The caller gets only the message text; the logger keeps the full exception.
            error = Resources.CommandFailed + err.Message;
        }

        return error;
    }

    /// <summary>
    /// Copies literal text up to each token, then takes everything from that token through the next
    /// one as a symbol, both tokens included, and appends its replacement; for example, with ab, a
    /// symbol and cd, one pass copies ab, the next replaces the symbol and skips past it, and the
    /// last copies cd.
    /// </summary>
    private static string CalcSymbols(string cmd, IShellCommandInfo sequence)
    {
        if(string.IsNullOrEmpty(cmd))
            return string.Empty;
        // The time is read once, so every date and time field within one argument comes from the
        // same moment.
        var time = DateTime.Now;
        var end = cmd.Length;
        var retval = string.Empty;
        var pos = 0;
        while(pos < end)
        {
            var newPos = cmd.IndexOf(Resources.ShellToken, pos, StringComparison.CurrentCulture);
            // With no further token, or with a token as the very last character, no symbol can
            // start, so the rest is copied as is.
            if((newPos == -1) || (newPos == end - 1))
            {
                retval += cmd[pos..];
                pos = end;
                continue;
            }
            // Literal text before the token is copied first, and the loop restarts with pos on the
            // token.
            if(newPos != pos)
            {
                retval += cmd.Substring(pos, newPos - pos);
                pos = newPos;
                continue;
            }
            var endPos = cmd.IndexOf(Resources.ShellToken, pos + 1, StringComparison.CurrentCulture);
            // An opening token with no closing one is kept literally, along with everything after
            // it.
            if(endPos < 0)
            {
                retval += cmd[pos..];
                pos = end;
                continue;
            }
            var symbol = cmd.Substring(pos, endPos - pos + 1);
            switch(symbol)
            {
            case Resources.MonthNumber:
                retval += time.ToString("%M");
                break;
            case Resources.EscapedShellToken:
                retval += Resources.ShellToken;
                break;
            case Resources.MonthTwoDigits:
                retval += time.ToString("MM");
                break;
            case Resources.DayTwoDigits:
                retval += time.ToString("dd");
                break;
            case Resources.DayTwoDigitsUpper:
                retval += time.ToString("dd");
                break;
            case Resources.Year:
                retval += time.ToString("yyyy");
                break;
            case Resources.YearUpper:
                retval += time.ToString("yyyy");
                break;
            case Resources.YearTwoDigits:
                retval += time.ToString("yy");
                break;
            case Resources.DayOfYear:
                retval += time.DayOfYear.ToString("D");
                break;
            case Resources.LongDate:
                retval += time.ToString("D");
                break;
            case Resources.MonthName:
                retval += time.ToString("MMMM");
                break;
            case Resources.Weekday:
                retval += time.DayOfWeek.ToString();
                break;
            case Resources.WeekdayName:
                retval += time.ToString("dddd");
                break;
            case Resources.WeekdayAbbreviation:
                retval += time.ToString("ddd");
                break;
            case Resources.DayNumber:
                retval += time.ToString("%d");
                break;
            case Resources.HourTwoDigits:
                retval += time.ToString("HH");
                break;
            case Resources.HourNumber:
                retval += time.ToString("%H");
                break;
            case Resources.MinuteTwoDigits:
                retval += time.ToString("mm");
                break;
            case Resources.MinuteNumber:
                retval += time.ToString("%m");
                break;
            case Resources.LongTime:
                retval += time.ToString("T");
                break;
            case Resources.Album:
                // A missing sequence field adds empty text instead of leaving the symbol in place.
                retval += sequence.MusicAlbum ?? string.Empty;
                break;
            case Resources.Artist:
                retval += sequence.MusicArtist ?? string.Empty;
                break;
            case Resources.MediaFile:
                // The file forms use Path helpers; for example, a media path dir\song.mp3 gives
                // song.mp3 here and song for the name form.
                retval += Path.GetFileName(sequence.MediaFilename ?? string.Empty);
                break;
            case Resources.MediaPath:
                retval += sequence.MediaFilename ?? string.Empty;
                break;
            case Resources.MediaName:
                retval += Path.GetFileNameWithoutExtension(sequence.MediaFilename ?? string.Empty);
                break;
            case Resources.Title:
                retval += sequence.MusicTitle ?? string.Empty;
                break;
            case Resources.Author:
                retval += sequence.Author ?? string.Empty;
                break;
            case Resources.Created:
                retval += sequence.CreatedAt ?? string.Empty;
                break;
            case Resources.SequenceFile:
                retval += Path.GetFileName(sequence.Filepath ?? string.Empty);
                break;
            case Resources.SequencePath:
                retval += sequence.Filepath ?? string.Empty;
                break;
            case Resources.SequenceName:
                retval += Path.GetFileNameWithoutExtension(sequence.Filepath ?? string.Empty);
                break;
            case Resources.ModifiedBy:
                retval += sequence.ModifiedBy ?? string.Empty;
                break;
            // Unknown symbols are copied verbatim, tokens included, so text that only looks like a
            // symbol survives.
            default:
                // An environment symbol loses its first five characters and its closing one; for
                // example, a 10-character symbol gives len 10 - 1 - 5 = 4, which is the name in
                // characters 5 to 8. An unset or empty variable adds nothing.
                if(symbol.StartsWith("%env") && symbol.Length > 6)
                {
                    var len = symbol.Length - 1 - 5;
                    var envvar = Environment.GetEnvironmentVariable(symbol.Substring(5, len));
                    if(!string.IsNullOrEmpty(envvar))
                    {
                        retval += envvar;
                    }
                }
                else
                    retval += symbol;
                break;
            }
            // Advancing by the whole symbol also skips its closing token, so that token cannot
            // open the next symbol.
            pos += symbol.Length;
        }
        return retval;
    }

    // Splits a command line into its arguments as Windows programs read it.
    private static List<string> SplitArguments(string cmd)
    {
        // Backslashes count only before a double quote: 2n of them give n backslashes and toggle
        // quoting, and 2n+1 give n backslashes and a literal quote. Anywhere else they are kept as
        // written.
        var args = new List<string>();
        var arg = new StringBuilder();
        bool quoted = false, inArg = false;
        for(var i = 0; i < cmd.Length; i++)
        {
            // The inner loop consumes a run of backslashes and leaves i on the next other
            // character or at the end.
            var slashes = 0;
            while(i < cmd.Length && cmd[i] == '\\')
            {
                slashes++;
                i++;
            }
            // A run of backslashes on its own still makes an argument.
            inArg |= slashes > 0;
            if(i < cmd.Length && cmd[i] == '"')
            {
                arg.Append('\\', slashes / 2);
                if(slashes % 2 == 1)
                    arg.Append('"');
                else
                    quoted = !quoted;
                // inArg is set even for a bare pair of quotes, so two quotes in a row give an
                // empty argument.
                inArg = true;
                continue;
            }
            arg.Append('\\', slashes);
            // Backslashes at the very end have already been kept, and no character is left to
            // read.
            if(i == cmd.Length)
                break;
            // Whitespace ends an argument only outside quotes. Repeated whitespace adds nothing,
            // because inArg is already false.
            if(!quoted && char.IsWhiteSpace(cmd[i]))
            {
                if(inArg)
                    args.Add(arg.ToString());
                arg.Clear();
                inArg = false;
                continue;
            }
            arg.Append(cmd[i]);
            inArg = true;
        }
        // No whitespace follows the last argument to close it, so it is added here.
        if(inArg)
            args.Add(arg.ToString());
        return args;
    }

    // Quotes an argument so that a Windows program reads it back whole.
    private static string QuoteArgument(string arg)
    {
        // Non-empty text with no space, tab or quote passes through unchanged. Empty text falls
        // through and becomes a pair of quotes, so it is not lost when split again.
        if(arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
            return arg;
        var quoted = new StringBuilder("\"");
        for(var i = 0; i < arg.Length; i++)
        {
            var slashes = 0;
            while(i < arg.Length && arg[i] == '\\')
            {
                slashes++;
                i++;
            }
            if(i == arg.Length)
            {
                // Trailing backslashes are doubled so the closing quote stays a quote; for
                // example, my dir\ becomes "my dir\\".
                quoted.Append('\\', slashes * 2);
                break;
            }
            // A run of n backslashes before a quote becomes 2n+1 so the quote reads as literal;
            // for example, one backslash becomes three. Other backslashes are copied unchanged.
            quoted.Append('\\', arg[i] == '"' ? slashes * 2 + 1 : slashes).Append(arg[i]);
        }
        return quoted.Append('"').ToString();
    }
}
