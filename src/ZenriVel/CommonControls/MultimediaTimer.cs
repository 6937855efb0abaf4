/*
 * Wraps the Windows multimedia timer so that managed code can subscribe to an Elapsed event at a
 * set interval in milliseconds. The constructor stores the callback delegate and pins it with a
 * GCHandle, because native code keeps calling it until the timer is killed. Start and Stop share
 * one lock and one timer id: Start always kills any current timer before creating a new one, so at
 * most one native timer exists per instance. Dispose stops the timer and frees the handle; the
 * finalizer only frees the handle.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.Extensions.Logging;

using ZenriVel.DotNetShared;


namespace ZenriVel.CommonControls;


public class MultimediaTimer : IMultimediaTimer, IDisposable
{
    private readonly ILogger<MultimediaTimer> _logger;

    private readonly object _locker;
    private readonly NativeMethods.TimerCallback _timerCallback;

    bool _disposed;
    /// <summary>
    /// Keeps _timerCallback reachable for the native timer; freed once, in Dispose.
    /// </summary>
    GCHandle _handle;
    /// <summary>
    /// Zero means no native timer is running; Stop relies on this to skip the kill call.
    /// </summary>
    uint _timerId;


    ~MultimediaTimer()
    {
        Dispose(false);
    }

    private void Dispose(bool disposing)
    {
        if ( !_disposed )
        {
            // Only an explicit Dispose kills the native timer; the finalizer path skips Stop and
            // just releases the handle.
            if ( disposing )
                Stop();

            _handle.Free();
        }

        _disposed = true;
    }

    public MultimediaTimer( int interval )
    {
        _logger = Global.LogFactory.CreateLogger<MultimediaTimer>();

        _locker = new object();

        this.Interval = interval;
        this.AutoReset = true;
        this.Enabled = false;

        // The delegate is kept in a field and handed to timeSetEvent, so the same instance stays
        // alive while it is registered.
        _timerCallback = OnTimedEvent;
        _handle = GCHandle.Alloc( _timerCallback );
    }


    #region Event Publishers

    public event EventHandler? Elapsed;

    #endregion Event Publishers


    #region Properties
    public bool AutoReset { get; set; }

    public bool Enabled { get; private set; }

    public int Interval { get; set; }

    #endregion Properties


    #region Member Methods

    // non-interrupt timer callback - calls out timer elapsed event
    private void OnTimedEvent(uint id,
                              uint msg,
                              nuint userCtx,
                              nuint rsv1,
                              nuint rsv2 )
    {
        // Subscriber exceptions are swallowed here so that none propagate back into the native
        // timer callback.
        try
        {
            Elapsed?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception)
        {
        }
    }

    #endregion Member Methods

    #region IDisposable Interface

    public void Dispose()
    {
        // Dropping subscribers before stopping means a tick that fires during teardown raises
        // nothing.
        Elapsed = null;
        Dispose( true );

        GC.SuppressFinalize( this );
    }


    #endregion IDisposable Interface


    #region Timer Wrapper

    public void Start()
    {
        lock ( _locker )
        {
            // Restarting replaces the running timer instead of leaving the earlier native timer
            // alive.
            Stop();

            // Stays false if timeSetEvent fails and the exception below is thrown.
            Enabled = false;

            // With AutoReset false, flags is 0, which gives a one-shot timer that fires once and
            // ends.
            NativeMethods.fuEvent flags = AutoReset ? NativeMethods.fuEvent.TIME_PERIODIC : 0;

            // A resolution of 0 asks the multimedia timer for the finest resolution it supports.
            _timerId = NativeMethods.timeSetEvent( (uint)Interval, 0, _timerCallback, (nuint)0, (uint)flags );

            if ( _timerId == 0 )
                throw new Exception( "Unable to create multimedia timer" );

            _logger.LogInformation( "Created Timer " + _timerId.ToString() );

            Enabled = true;

            return;
        }
    }

    public void Stop()
    {
        lock ( _locker )
        {
            // Call if event has not been destroyed yet
            if ( _timerId != 0 )
            {
                NativeMethods.timeKillEvent(  _timerId );
                _logger.LogInformation( "Destroyed Timer " + _timerId.ToString() );
                _timerId = 0;
                Enabled = false;
            }
        }
    }
    #endregion Timer Wrapper
}
