/*
 * Flags for opening a video file; access, sharing and action bits combine with OR.
 */
using System;

namespace ZenriVel.CommonControls.Video.AVI
{
    [Flags]
    public enum OpenFileMode
    {
        Read = 0,
        Write = 1,
        ReadWrite = 2,
        /// <summary>
        /// Read and ShareCompat are zero, so a HasFlag test on them is always true.
        /// </summary>
        ShareCompat = 0,
        ShareExclusive = 16,
        ShareDenyWrite = 32,
        ShareDenyRead = 48,
        ShareDenyNone = 64,
        Parse = 256,
        Delete = 512,
        Verify = 1024,
        Cancel = 2048,
        Create = 4096,
        Prompt = 8192,
        Exist = 16384,
        Reopen = 32768,
    }
}
