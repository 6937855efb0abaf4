using Microsoft.Extensions.Logging;

namespace ZenriVel.DotNetShared;

/// <summary>Copies a folder tree on a worker thread.</summary>
public class DirectoryCopier
{
    private readonly ILogger? logger;
    private readonly List<string> warnings = new();

    public DirectoryCopier(ILogger? logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Copies the files of <paramref name="from"/> into <paramref name="to"/>, and its subfolders
    /// too when <paramref name="recursive"/>, leaving out files and folders whose name is in
    /// <paramref name="skip"/>. An existing file is replaced only when <paramref name="overwrite"/>.
    /// Reports each copied file. A file that cannot be copied is left out and the copy goes on;
    /// at the end an IOException carries the warnings gathered.
    /// </summary>
    public Task Copy(string from, string to, bool recursive, string[]? skip, bool overwrite, IProgress<string>? progress, CancellationToken cancellationToken)
    {
        return Task.Run(() =>
        {
            warnings.Clear();
            CopyFolder(new DirectoryInfo(from), to, recursive, skip ?? Array.Empty<string>(), overwrite, progress, cancellationToken);
            if (warnings.Count > 0)
                throw new IOException(string.Join(Environment.NewLine, warnings));
        }, cancellationToken);
    }

    private void CopyFolder(DirectoryInfo source, string to, bool recursive, string[] skip, bool overwrite, IProgress<string>? progress, CancellationToken cancellationToken)
    {
        Directory.CreateDirectory(to);
        foreach (var file in source.GetFiles())
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (skip.Contains(file.Name, StringComparer.OrdinalIgnoreCase))
                continue;
            var target = Path.Combine(to, file.Name);
            if (!overwrite && File.Exists(target))
                continue;
            try
            {
                file.CopyTo(target, overwrite);
                progress?.Report(target);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                var warning = $"{file.FullName} was not copied: {ex.Message}";
                logger?.LogWarning("{Warning}", warning);
                warnings.Add(warning);
            }
        }
        if (!recursive)
            return;
        foreach (var folder in source.GetDirectories())
        {
            if (!skip.Contains(folder.Name, StringComparer.OrdinalIgnoreCase))
                CopyFolder(folder, Path.Combine(to, folder.Name), recursive, skip, overwrite, progress, cancellationToken);
        }
    }
}
