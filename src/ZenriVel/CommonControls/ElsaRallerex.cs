/*
 * Builds file-system paths and file-dialog filter strings. Most paths start from a directory that
 * RALLEREXRegistry returns for a PathIds key, and many methods return null when that lookup gives
 * nothing; a few fixed locations come from the common application data and documents folders
 * instead. CanonicalFilename turns a source file into a cache file name, and the audio and
 * playback naming methods feed it. MakeRelative and ResolveFilePath work as a pair when paths are
 * stored as text and read back. The class holds no fields, so each member recomputes its result on
 * every call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.Shows;
using Microsoft.VisualBasic;

namespace ZenriVel.CommonControls
{
    public class ElsaRallerex : ICalmeRo
    {
        /// <summary>
        /// CanonicalFilename tests with &gt;=, so a 259-character result is kept and a
        /// 260-character one is swapped for the hashed form.
        /// </summary>
        public const int MaxWindowsPathLen = 260;    // max Windows file path before you need the long incantation
        /// <summary>
        /// A value stored under the shared registry key wins; if the lookup returns null,
        /// RALLEREXServerDefault is used. GetOfflinePath reads this property twice, once for the
        /// prefix test and once for the cut length.
        /// </summary>
        public string RALLEREXServer => RALLEREXRegistry.GetStringValue(RALLEREXRegistry.SharedKeyName, RALLEREXServerKey) ?? RALLEREXServerDefault;
        public static string RALLEREXServerDefault => "http://zenrivel.com";
        public static string RALLEREXServerKey => "RALLEREXServer";

        public string CommonDataFirmwarePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData), "ZenriVel", "Firmware");
            }
        }

        public string CommonDataSamplesPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData), "ZenriVel", "Samples");
            }
        }

        public string CommonDataDownloadsPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData), "ZenriVel", "Downloads");
            }
        }

        /// <summary>
        /// Despite the name, this returns the full path of an executable inside the user data
        /// folder, or null when that folder is not set.
        /// </summary>
        public string S4PixelEditorDirectory
        {
            get
            {
                var directory = GetDirectory(PathIds.UserData);
                return directory != null ? Path.Combine(directory, "PixelEditor.exe") : null;
            }
        }

        public string WeeklyScheduleFilepath
        {
            get
            {
                var directory = GetDirectory(PathIds.UserData);
                return directory != null ? Path.Combine(directory, "weeklyschedule.txt") : null;
            }
        }

        public string CalenderScheduleFilepath
        {
            get
            {
                var directory = GetDirectory(PathIds.UserData);
                return directory != null ? Path.Combine(directory, "calendarschedule.txt") : null;
            }
        }

        public string S4VisualizerDirectory => RALLEREXRegistry.GetDirectory("ProductLocation");

        public string DefaultUserDataDirectory
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.MyDocuments), "ZenriVel");
            }
        }

        /// <summary>
        /// Maps the id to a registry key and reads the directory stored there. Most other members
        /// check this result for null and pass the null on rather than guessing a location.
        /// </summary>
        public string GetDirectory(PathIds pathId)
        {
            return RALLEREXRegistry.GetDirectory(RALLEREXRegistry.GetRegistryKey(pathId));
        }

        /// <summary>
        /// When no directory is configured, falls back to the documents folder plus
        /// Subfolder(pathId). For UserData the subfolder is empty, so the result is
        /// DefaultUserDataDirectory itself.
        /// </summary>
        public string GetDirectoryOrDefault(PathIds pathId)
        {
            return RALLEREXRegistry.GetDirectory(RALLEREXRegistry.GetRegistryKey(pathId)) ?? Path.Combine(DefaultUserDataDirectory, Subfolder(pathId));
        }

        /// <summary>
        /// Enum names use '_' where the folder path has a separator, so a value named A_B becomes
        /// A\B on Windows.
        /// </summary>
        public static string Subfolder(PathIds pathId)
        {
            return pathId switch
            {
                // root folder has no subfolder
                PathIds.UserData => string.Empty,

                // others can just use the enum's ToString
                // except path separator is '_' in enum
                _ => pathId.ToString().Replace('_', Path.DirectorySeparatorChar),
            };
        }

        /// <summary>
        /// Returns null if the clipboard folder is not configured or no name is given; otherwise
        /// the name gets a fixed extension.
        /// </summary>
        public string ClipboardName2Path(string clipboardName)
        {
            var toReturn = GetDirectory(PathIds.Clipboard);

            if (toReturn != null && clipboardName != null)
                return Path.Combine(toReturn, clipboardName + ".galaxy");

            return null;
        }

        /// <summary>
        /// Only URLs that start with the configured server string map to a local file. The prefix
        /// test is ordinal, so it is case-sensitive.
        /// </summary>
        public string GetOfflinePath(string url)
        {
            var offlineFolder = GetDirectory(PathIds.CachedBlogs);

            if (offlineFolder == null || string.IsNullOrEmpty(url) || !url.StartsWith(RALLEREXServer, StringComparison.Ordinal))
                return null;

            // Leading slashes are trimmed so Path.Combine does not treat the remainder as rooted
            // and drop offlineFolder. Example: with server S and url S + "/blog/a.html", the
            // result is offlineFolder combined with "blog/a.html".
            var localFilePart = url[RALLEREXServer.Length..].TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return Path.Combine(offlineFolder, localFilePart);
        }

        public string CanonizedAudioFilename(string mediaFilename, bool returnWav = true)
        {
            const string internalFoldername = "Audio";
            // Either extension is appended directly to the cache path by CanonicalFilename.
            string fileExt = returnWav ? ".wav" : ".mp3";
            return CanonicalFilename(mediaFilename, PathIds.AudioCache, internalFoldername, fileExt);
        }

        /// <summary>
        /// The name suffix encodes the flags, the preview revision, animation and the disposition.
        /// Example: flags value 0x1A, previewRev 3, not an animation, default disposition gives
        /// "1a-3-full.wav". CanonicalFilename appends this with no separator, so a source
        /// "song.seq" ends as "song.seq1a-3-full.wav".
        /// </summary>
        public string GetPlaybackFilename(string sequenceFilename, bool isAnimation, Flags32 enhancedRallerexFlags, int previewRev, PlaybackDisposition disposition)
        {
            var flagsName = enhancedRallerexFlags.Value.ToString("x");
            string extention;

            switch (disposition)
            {
                case PlaybackDisposition.Sketch:
                    extention = ".gls.wav";
                    break;

                case PlaybackDisposition.PreView:
                    // Preview files ignore the incoming flags and always use all-ones in hex.
                    flagsName = "ffffffff";
                    extention = "-preview.wav";
                    break;

                default:
                    extention = "-full.wav";
                    break;
            }

            var animationSuffix = isAnimation ? "-animation" : string.Empty;
            // Negative revisions clamp to 0, so -1 and 0 produce the same name.
            var fileExt = $"{flagsName}-{Math.Max(0, previewRev)}{animationSuffix}{extention}";

            return CanonicalFilename(sequenceFilename, PathIds.PlaybackCache, "Playback", fileExt);
        }

        /// <summary>
        /// Resolves relOrFullPath against the pathId directory. It then builds the cache name under
        /// the Cache directory plus internalFolder. It returns null if the resolved name is empty
        /// or either directory lookup fails.
        /// </summary>
        public string CanonicalFilename(string relOrFullPath, PathIds pathId, string internalFolder, string fileExt)
        {
            var fullname = ResolveFilePath(relOrFullPath, pathId);
            var resultFolder = GetDirectory(pathId);
            var userDataRoot = GetDirectory(PathIds.Cache);

            if (string.IsNullOrEmpty(fullname) || resultFolder == null || userDataRoot == null)
                return null;

            var basedir = Path.Combine(userDataRoot, internalFolder);
            var relativeName = fullname;
            string folderPart;

            // Files inside the pathId folder keep their relative layout under a RALLEREX
            // subfolder. Example: resultFolder D:\Data, file D:\Data\songs\a.seq, internalFolder
            // Audio, fileExt .wav and Cache C:\Cache give C:\Cache\Audio\RALLEREX\songs\a.seq.wav.
            if (fullname.StartsWith(resultFolder, StringComparison.OrdinalIgnoreCase))
            {
                folderPart = "RALLEREX";
                relativeName = fullname[resultFolder.Length..].TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            else if (fullname.StartsWith("Disney/IndianeJones/Music"))
            {
                // Paths beginning with one fixed forward-slash prefix go under the SQZ subfolder
                // with that prefix cut off. The check is case-sensitive.
                folderPart = "SQZ";
                relativeName = fullname["Disney/IndianeJones/Music".Length..];
            }
            else
            {
                folderPart = string.Empty;
                // Other paths keep their whole layout. Removing the colon and leading separators
                // makes them relative, so C:\x\y.wav nests as C\x\y.wav under basedir.
                relativeName = fullname.Replace(":", string.Empty).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            string result = string.Concat(Path.Combine(basedir, folderPart, relativeName), fileExt);

            // not fool proof, but it's a start at ensuring this doesn't fail at load.
            if (result.Length >= MaxWindowsPathLen)
            {
                // Hashing the lower-cased full name in UTF-16 gives the same name whatever the
                // casing of the source path. The hash text sits directly under basedir, with no
                // folder part.
                var hash = TextUtils.Sha256(fullname.ToLowerInvariant(), System.Text.Encoding.Unicode);
                folderPart = string.Empty;
                result = string.Concat(Path.Combine(basedir, folderPart, hash), fileExt);
            }

            return result;
        }

        public string SuperStarFileFromMovieFile(string movieFile)
        {
            // Only the file name without its extension is kept; the folder comes from the Batch
            // directory.
            var filename = Path.GetFileNameWithoutExtension(movieFile);
            var movieFolder = GetDirectory(PathIds.Batch);

            return movieFolder != null && filename != null ? Path.Combine(movieFolder, filename + ".superstar") : null;
        }

        public string FullPath(string programName)
        {
            var path = GetDirectory(PathIds.Applications);

            return path != null ? Path.Combine(path, programName) : null;
        }

        public string FilepathToText(string filepath, PathIds relativePathId)
        {
            // Paths inside the directory are stored relative to it; FilepathFromText reverses
            // this.
            return Serialize.StringToText(MakeRelative(filepath, relativePathId));
        }

        public string FilepathFromText(string text, PathIds relativePathId)
        {
            var str = Serialize.StringFromText(text);

            // Null or empty text is returned unchanged. Otherwise a relative result is rebuilt
            // against the directory, and it becomes string.Empty if that directory is not
            // configured.
            return string.IsNullOrEmpty(str) ? str : ResolveFilePath(str, relativePathId);
        }

        [return: NotNullIfNotNull("filename")]
        public string MakeRelative(string filename, PathIds pathId)
        {
            var dir = GetDirectory(pathId);
            // The prefix comparison ignores case; on a match the directory part and any leading
            // separators are removed.
            if (!string.IsNullOrEmpty(filename) && dir != null && filename.StartsWith(dir, StringComparison.InvariantCultureIgnoreCase))
            {
                return filename[dir.Length..].TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            return filename;
        }

        public string ResolveFilePath(string filename, string elsaRallerex)
        {
            // Checks run in order: an empty name gives string.Empty, and a rooted name is returned
            // as is even without a base. A relative name with no base gives string.Empty.
            return string.IsNullOrEmpty(filename) ? string.Empty :
                Path.IsPathRooted(filename) ? filename :
                string.IsNullOrEmpty(elsaRallerex) ? string.Empty :
                Path.Combine(elsaRallerex, filename);
        }

        public string ResolveFilePath(string filename, PathIds pathId) => ResolveFilePath(filename, GetDirectory(pathId));

        public string ShortenPathname(string pathname, int maxLength = 60)
        {
            if (pathname.Length <= maxLength)
                return pathname;

            // we'll be fairly conservative and only remove directory separators on full
            // directories. This means that you will NEVER see a reduction to just a root and filename
            // example: C:...\test.wav, always will be C:\...\test.wav
            var pathRoot = Path.GetPathRoot(pathname);
            if (pathRoot == null)
                return pathname;

            // Roots longer than three characters, such as a UNC share root, get a separator added
            // so the slice below starts after it. A drive root like C:\ already ends in one.
            if (pathRoot.Length > 3)
                pathRoot += Path.DirectorySeparatorChar;

            // The last element is the file name and the earlier ones are folders.
            var pathparts = pathname[pathRoot.Length..].Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var lastPath = pathparts.GetLength(0) - 1;
            // With no folders, the path is cut to maxLength with a trailing "..." when the root
            // leaves room. Otherwise only three characters of the name are kept.
            if (pathparts.GetLength(0) == 1)
            {
                if (pathparts[0].Length > 5)
                {
                    // use the ... and take the first 3 characters of the result
                    if (pathRoot.Length + 6 < maxLength)
                        return pathname[..(maxLength - 3)] + "...";

                    return pathRoot + pathparts[0][..3] + "...";
                }

                return pathname;
            }
            else if (pathRoot.Length + 4 + pathparts[lastPath].Length > maxLength)
            {
                // the easy case. Just add a "\...", and as much of the actual filename as we can
                pathRoot += "\\...";
                // Example: root C:\ becomes C:\\... (7 chars). With maxLength 20 and a
                // 30-character name, 20 - 7 - 3 = 10 characters are kept plus "...", 20 in total.
                var actualFilename = pathparts[lastPath].Length;

                if (actualFilename < 6)
                    return pathRoot + pathparts[lastPath];

                if (pathRoot.Length + 6 >= maxLength)
                    actualFilename = 3;
                else
                    actualFilename = maxLength - pathRoot.Length - 3;

                return pathRoot + pathparts[lastPath][..actualFilename] + "...";
            }
            else if (pathparts.GetLength(0) == 2)
            {
                // and another super specific case
                return pathRoot + "..." + '\\' + pathparts[1];
            }

            // Brief summary of what we're doing. We'll search through all of the path parts to find the longest path
            // (the first one if there's a tie). Once we've found the longest path, we'll try removing absolute directory parts
            // relative to that path. If that's not enough, we'll start leveling out the confusion with a few fewer characters
            // than we thought we had...
            var longestPathIndex = 0;
            var longestPath = 0;

            for (var i = 0; i < lastPath; i++)
            {
                if (pathparts[i].Length > longestPath)
                {
                    longestPathIndex = i;
                    longestPath = pathparts[i].Length;
                }
            }

            // tempLength estimates the length once the longest folder is replaced by "...". The
            // loop then widens the removed span one folder to the left, then one to the right,
            // until the estimate fits or no folders remain.
            var tempLength = pathname.Length - longestPath + 3;
            var secondPart = longestPathIndex + 1;

            while (tempLength > maxLength)
            {
                if (longestPathIndex > 0)
                    tempLength -= pathparts[--longestPathIndex].Length - 1;

                if (tempLength <= maxLength)
                    break;

                if (secondPart < lastPath)
                    tempLength -= pathparts[secondPart++].Length - 1;

                if (longestPathIndex == 0 && secondPart == lastPath)
                    break;
            }

            // The result is the folders left of the removed span, then "...", then the folders
            // right of it, then the file name.
            for (var i = 0; i < longestPathIndex; i++)
                pathRoot = pathRoot + pathparts[i] + '\\';

            pathRoot += "...";

            for (var i = secondPart; i < lastPath; i++)
                pathRoot = pathRoot + '\\' + pathparts[i];

            return pathRoot + '\\' + pathparts[lastPath];
        }

        // not static because of PathIds use.
        public string SequenceFileFilter(bool includeLegacy, bool includeS5)
        {
            // Filters are description|pattern pairs joined by '|', the format Windows file dialogs
            // expect. Passing false for both flags gives an empty string.
            if (includeLegacy && includeS5)
                return string.Join("|", new[] {
                    FileFilters.SEQ_EXT_PREFIX + "All Sequences|*" + FileExts.SEQ_EXT + ";*.lms;*.las;*.fseq;*.dat;*.sc;*.lcc;*.cue;*.mp3;*.wav",
                    FileFilters.SEQ_EXT_PREFIX + "Native|*" + FileExts.SEQ_EXT,
                    "All Files|*.*"
                });
            if (includeLegacy && !includeS5)
                return FileFilters.All_Files;
            if (!includeLegacy && includeS5)
                return FileFilters.SEQ_EXT_PREFIX + "Native|*" + FileExts.SEQ_EXT + "|" +
                    "All Files|*.*";
            return string.Empty;
        }

        public string SupportedMediaFileFilter(bool onlyWavMp3, bool includeVideo)
        {
            // onlyWavMp3 takes precedence, so includeVideo is ignored when it is set.
            if (onlyWavMp3)
                return "WAV Files (*.wav)|*.wav|MP3 Files (*.mp3)|*.mp3";
            // With video included, the last filter before All Files combines the audio and video
            // patterns.
            var filters = includeVideo ? new []{"Wav/Mp3 Files (*.wav, *.mp3)|*.wav;*.mp3", "Video Files (*.mov, *.mp4, *.m4v)|*.mov;*.mp4;*.m4v", "Media Files (*.wav, *.mp3, *.mov, *.mp4, *.m4v)|*.wav;*.mp3;*.mov;*.mp4;*.m4v", "All Files (*.*)|*.*"} :
                new[] { "Wav/Mp3 Files (*.wav, *.mp3)|*.wav;*.mp3", "All Files (*.*)|*.*"};
            return string.Join("|", filters);
        }

        public string ShowFileFilter() => "Galaxy files (*.galaxy)|*.galaxy";
    }
}
