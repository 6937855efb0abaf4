/*
 * Reads frames from an AVI file by frame index through AviManager and its video stream. Open takes
 * the file's shared semaphore, reads the size, works out the length in milliseconds and opens the
 * frame reader. GetFrameAt turns a time into a frame index, and Close releases the manager and the
 * semaphore.
 */
using ZenriVel.DotNetShared;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using System;
using System.Threading;

namespace ZenriVel.CommonControls.Video.AVI;

public sealed class AviFrameGrabber : IFrameGrabber, IDisposable
{
    private readonly SemaphoreSlim _lock;
    private AviManager? _aviManager;
    private VideoStream ? _videoStream;
    private readonly string _fileName;
    private int _width;
    private int _height;
    private long _duration;

    public AviFrameGrabber(string filename)
    {
        _fileName = filename;
        _lock = FrameGrabber.Instance.GetMovieFileLockObject(filename);
    }

    public string Filename => _fileName;

    public int Width
    {
        get => _width;
        private set => _width = value;
    }

    public int Height
    {
        get => _height;
        private set => _height = value;
    }

    public long Duration
    {
        get => _duration;
        private set => _duration = value;
    }

    public void Dispose()
    {
        Close();
    }

    public void Open(CancellationToken token)
    {
        _lock.Wait(token);
        try
        {
            _aviManager = new AviManager(Filename, OpenFileMode.Read);
        }
        catch
        {
            // With no manager, Close would not release the semaphore.
            _lock.Release();
            throw;
        }
        _videoStream = _aviManager.GetVideoStream();
        Width = _videoStream.Width;
        Height = _videoStream.Height;
        // With a frame rate of 0, Duration stays 0 rather than dividing by zero; 300 frames at 25
        // fps give 12000 ms.
        if (_videoStream.FrameRate > 0.0)
        {
            Duration = (long)(_videoStream.CountFrames / _videoStream.FrameRate * 1000.0);
        }
        // Must run before GetBitmap can read frames.
        _videoStream.FrameReaderOpen();
    }

    public void Close()
    {
        try
        {
            // The semaphore is released only while a manager is open, so a second Close does not
            // release it again.
            if (_aviManager != null)
            {
                _aviManager.Close();
                _aviManager = null;
                _videoStream = null;
                _lock.Release();
            }
        }
        catch (Exception ex)
        {
            ILogger<AviFrameGrabber> logger = Global.LogFactory.CreateLogger<AviFrameGrabber>();
            logger.LogError(ex, "Unable to close movie {FileName}", Filename);
        }
    }

    public SKBitmap? GetFrameAt(long millisecond)
    {
        if (_videoStream == null)
        {
            return null;
        }
        // The cast truncates: at 25 fps, 1999 ms gives 49.975, which becomes frame 49.
        int frame = (int)(_videoStream.FrameRate * (double)millisecond / 1000.0);
        // Times before the start or past the last frame return null.
        if (frame >= 0 && frame < _videoStream.CountFrames)
        {
            return _videoStream.GetBitmap(frame);
        }
        return null;
    }
}
