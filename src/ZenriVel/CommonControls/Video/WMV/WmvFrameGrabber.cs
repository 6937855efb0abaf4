/*
 * Pulls decoded video frames out of a Windows Media file through a synchronous reader and turns
 * them into SkiaSharp bitmaps. Open takes the file's shared semaphore, finds the first video
 * output in VideoInfo format, records the size and padded frame byte count, and switches that
 * stream to uncompressed samples. GetFrameAt turns milliseconds into reader time, returns the
 * cached frame when the time falls inside it, and otherwise steps forward a few samples or seeks.
 * GetNextFrame updates the current sample's time and duration, which GetFrameAt reads. Close
 * disposes the cached frame, releases the reader and frees the semaphore.
 */
using ZenriVel.DotNetShared;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

#nullable disable
namespace ZenriVel.CommonControls.Video.WMV;

public sealed class WmvFrameGrabber : IFrameGrabber, IDisposable
{
    private readonly ILogger _logger = Global.LogFactory.CreateLogger<WmvFrameGrabber>();
    private readonly SemaphoreSlim _lock;
    private bool _lockTaken;
    private IWMSyncReader _buffer;
    private ushort _wStreamNum;
    /// <summary>
    /// Bytes in one frame with each row padded to 4 bytes; it caps how much sample data is copied.
    /// </summary>
    private uint _oWbmpSize;
    private ulong _thisSampleTime;
    private ulong _thisSampleDuration;
    /// <summary>
    /// The frame GetFrameAt last returned; the grabber owns it and disposes it when moving to
    /// another sample or on Close.
    /// </summary>
    private SKBitmap _cachedFrame;
    private readonly string _fileName;
    private int _width;
    private int _height;
    private long _duration;

    public WmvFrameGrabber(string filename)
    {
        this._fileName = filename;
        this._lock = FrameGrabber.Instance.GetMovieFileLockObject(filename);
    }

    public string Filename => this._fileName;

    public int Width
    {
        get => this._width;
        private set => this._width = value;
    }

    public int Height
    {
        get => this._height;
        private set => this._height = value;
    }

    public long Duration
    {
        get => this._duration;
        private set => this._duration = value;
    }

    public void Dispose() => this.Close();

    public void Open(CancellationToken token)
    {
        // Blocks while another grabber holds the same file; if the token is cancelled, the wait
        // throws before anything is opened.
        this._lock.Wait(token);
        this._lockTaken = true;
        this._buffer = NativeMethods.CreateSyncReader(WMT_RIGHTS.WMT_RIGHT_PLAYBACK);
        this._buffer.Open(this.Filename);
        VideoInfoHeader videoInfo = null;
        uint videoOutput = uint.MaxValue;
        bool found = false;
        uint pdwOutputs;
        this._buffer.GetOutputCount(out pdwOutputs);
        // The loop stops at the first video output that has a VideoInfo format.
        for (uint index = 0; index < pdwOutputs && !found; ++index)
        {
            IWMOutputMediaProps pOutput;
            this._buffer.GetOutputProps(index, out pOutput);
            Guid pType;
            pOutput.GetType(out pType);
            if (pType == MediaTypes.WMMEDIATYPE_Video)
            {
                videoOutput = index;
                this._buffer.GetStreamNumberForOutput(index, out this._wStreamNum);
                IntPtr mediaType = IntPtr.Zero;
                try
                {
                    uint pcbType = 0;
                    // The first call only fills in the size needed, so the buffer for the second
                    // call can be allocated to fit.
                    pOutput.GetMediaType(IntPtr.Zero, ref pcbType);
                    mediaType = Marshal.AllocCoTaskMem((int) pcbType);
                    pOutput.GetMediaType(mediaType, ref pcbType);
                    WM_MEDIA_TYPE structure = (WM_MEDIA_TYPE) Marshal.PtrToStructure(mediaType, typeof (WM_MEDIA_TYPE));
                    if (structure.formattype == MediaTypes.WMFORMAT_VideoInfo)
                    {
                        videoInfo = (VideoInfoHeader) Marshal.PtrToStructure(structure.pbFormat, typeof (VideoInfoHeader));
                        this.Width = videoInfo.BmiHeader.Width;
                        this.Height = videoInfo.BmiHeader.Height;
                        // Adding 3 and clearing the low two bits rounds the 24-bit row up to a
                        // multiple of 4, e.g. width 641 gives 1923 bytes, then 1926, then 1924.
                        int stride = this.Width * 3 + 3 & 2147483644;
                        this._oWbmpSize = (uint) (stride * this.Height);
                        WMHeaderInfo wmHeaderInfo = new WMHeaderInfo((IWMHeaderInfo) this._buffer);
                        WM_Attr attribute = wmHeaderInfo.GetAttribute(AKd98bXkTUqLrvN6Sp.XZyQmOCDN9C6FTWlrb.qMOOpcyMp(493936843 ^ 493916897));
                        // Dividing by 10000 matches the factor GetFrameAt uses to turn
                        // milliseconds into reader time.
                        this.Duration = Convert.ToInt64(attribute.Value) / 10000L;
                        found = true;
                    }
                }
                finally
                {
                    if (mediaType != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(mediaType);
                }
            }
        }
        if (videoOutput == uint.MaxValue || videoInfo == null || videoInfo.BmiHeader.Width <= 0 || videoInfo.BmiHeader.Height <= 0)
            throw new Exception(AKd98bXkTUqLrvN6Sp.XZyQmOCDN9C6FTWlrb.qMOOpcyMp(29246));
        // BitConverter gives the 4-byte integer form that a BOOL setting takes.
        byte[] bytes = BitConverter.GetBytes(1);
        this._buffer.SetOutputSetting(videoOutput, AKd98bXkTUqLrvN6Sp.XZyQmOCDN9C6FTWlrb.qMOOpcyMp(29308), WMT_ATTR_DATATYPE.WMT_TYPE_BOOL, bytes, (ushort) bytes.Length);
        // Passing false makes the reader hand back decoded samples for this stream, which
        // GetNextFrame copies as raw pixels.
        this._buffer.SetReadStreamSamples(this._wStreamNum, false);
    }

    public void Close()
    {
        try
        {
            this._cachedFrame?.Dispose();
            this._cachedFrame = null;
            if (this._buffer != null)
            {
                Marshal.FinalReleaseComObject(this._buffer);
                this._buffer = null;
            }
            // Frees the semaphore taken in Open so another grabber of the same file can proceed;
            // only once, and only if Open took it.
            if (this._lockTaken)
            {
                this._lockTaken = false;
                this._lock.Release();
            }
        }
        catch (Exception ex)
        {
            this._logger.LogError(ex, AKd98bXkTUqLrvN6Sp.XZyQmOCDN9C6FTWlrb.qMOOpcyMp(29352));
        }
    }

    public SKBitmap GetFrameAt(long msec)
    {
        // 1 ms is 10000 reader units, so 1500 ms becomes 15,000,000.
        ulong time = (ulong) (msec * 10000L);
        ulong sampleEnd = this._thisSampleTime + this._thisSampleDuration;
        if (this._cachedFrame != null)
        {
            if (time >= this._thisSampleTime && time < sampleEnd)
                return this._cachedFrame;
            this._cachedFrame.Dispose();
            this._cachedFrame = null;
        }
        // Counts whole samples between the end of the current one and the target; a target before
        // that end, or an unknown duration, gives 6 so the seek branch runs. At 30 fps (333,333
        // units), 200 ms gives (2,000,000 - 333,333) / 333,333 = 5 and the loop reads 6 frames,
        // while 300 ms gives 8 and seeks.
        long samplesToSkip = time >= sampleEnd && this._thisSampleDuration != 0UL ? (long) ((time - sampleEnd) / this._thisSampleDuration) : 6L;
        if (samplesToSkip > 5L)
        {
            if (this._buffer != null)
            {
                // A duration of 0 reads from the target to the end of the file.
                this._buffer.SetRange(time, 0L);
                this._cachedFrame = this.GetNextFrame();
                return this._cachedFrame;
            }
        }
        else
        {
            while (samplesToSkip >= 0L)
            {
                this._cachedFrame?.Dispose();
                this._cachedFrame = this.GetNextFrame();
                --samplesToSkip;
            }
        }
        return this._cachedFrame;
    }

    public SKBitmap GetNextFrame()
    {
        if (this._buffer == null)
            return null;
        SKBitmap skBitmap = null;
        INSSBuffer pSample = null;
        try
        {
            SampleFlag pdwFlags;
            uint pcbLength;
            ushort pwStreamNum;
            // Also stores the sample's start and duration, which GetFrameAt uses for its cache
            // check and skip count.
            this._buffer.GetNextSample(this._wStreamNum, out pSample, out this._thisSampleTime, out this._thisSampleDuration, out pdwFlags, out pcbLength, out pwStreamNum);
            // Only samples flagged CleanPoint become bitmaps; any other sample returns null.
            if ((pdwFlags & SampleFlag.CleanPoint) == SampleFlag.CleanPoint)
            {
                IntPtr ppBuffer;
                uint pcbBufferLength;
                pSample.GetBufferAndLength(out ppBuffer, out pcbBufferLength);
                using Bitmap bitmap = new Bitmap(this.Width, this.Height, PixelFormat.Format24bppRgb);
                BitmapData bitmapdata = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                // Copies no more than both the sample and the bitmap can hold.
                uint length = Math.Min(pcbBufferLength, this._oWbmpSize);
                NativeMethods.CopyMemory(bitmapdata.Scan0, ppBuffer, length);
                bitmap.UnlockBits(bitmapdata);
                bitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);
                skBitmap = SkiaBitmapUtils.ToSKBitmap(bitmap);
            }
        }
        catch (COMException ex)
        {
            // Any COM error while reading yields null instead of an exception.
            skBitmap = null;
        }
        finally
        {
            // Each sample is released whether or not a bitmap was made from it.
            if (pSample != null)
                Marshal.FinalReleaseComObject(pSample);
        }
        return skBitmap;
    }
}
