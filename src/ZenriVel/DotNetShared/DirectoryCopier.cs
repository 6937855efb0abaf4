using Microsoft.Extensions.Logging;

namespace ZenriVel.DotNetShared;

/// <summary>Copies a folder tree on a worker thread.</summary>
public class DirectoryCopier
{
    private readonly ILogger? logger;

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
            var warnings = new List<string>();
            var skipNames = skip ?? Array.Empty<string>();
            var folders = new Stack<(DirectoryInfo Source, string Target)>();
            folders.Push((new DirectoryInfo(from), to));
            while (folders.Count > 0)
            {
                var (source, target) = folders.Pop();
                Directory.CreateDirectory(target);
                foreach (var file in source.GetFiles().Where(f => !skipNames.Contains(f.Name, StringComparer.OrdinalIgnoreCase)))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var targetFile = Path.Combine(target, file.Name);
                    if (!overwrite && File.Exists(targetFile))
                        continue;
                    try
                    {
                        file.CopyTo(targetFile, overwrite);
                        progress?.Report(targetFile);
                    }
                    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                    {
                        var warning = $"{file.FullName} was not copied: {ex.Message}";
                        logger?.LogWarning("{Warning}", warning);
                        warnings.Add(warning);
                    }
                }
                if (recursive)
                    foreach (var folder in source.GetDirectories().Where(d => !skipNames.Contains(d.Name, StringComparer.OrdinalIgnoreCase)))
                        folders.Push((folder, Path.Combine(target, folder.Name)));
            }
            if (warnings.Count > 0)
                throw new IOException(string.Join(Environment.NewLine, warnings));
        }, cancellationToken);
    }
}
