/*
 * Runs a background STA thread with its own Windows Forms message loop and marshals delegates onto
 * it. The constructor blocks until the loop's first Idle event has captured that thread's
 * SynchronizationContext into ctx. Invoke and BeginInvoke then send or post delegates through it,
 * and Dispose ends the loop and clears ctx so later calls throw ObjectDisposedException.
 */
using System;
using System.Runtime.Versioning;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

namespace ZenriVel.CommonControls
{
    [Obfuscation(Exclude = false, Feature = "preset(maximum)")]
    public class STAThread : IDisposable
    {
        private readonly ManualResetEvent mre;
        private SynchronizationContext ctx;

        /// <summary>
        ///     Initializes a new instance of the <see cref="STAThread" /> class.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public STAThread()
        {
            using var eventHandle = mre = new(false);
            var thread = new Thread(
                () =>
                {
                    Application.Idle += Initialize;
                    Application.Run();
                })
            {
                IsBackground = true
            };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Blocks until Initialize signals, so ctx is set before the constructor returns.
            mre.WaitOne();
        }

        protected bool Disposed { get; set; }

        public void BeginInvoke(Delegate dlg, params object[] args)
        {
            if (ctx == null)
            {
                throw new ObjectDisposedException("STAThread");
            }

            ctx.Post(_ => dlg.DynamicInvoke(args), null);
        }

        public object Invoke(Delegate dlg, params object[] args)
        {
            if (ctx == null)
            {
                throw new ObjectDisposedException("STAThread");
            }

            object result = null;
            // Send blocks until the delegate has run on the loop thread, which is why result can
            // be read afterwards.
            ctx.Send(_ => result = dlg.DynamicInvoke(args), null);
            return result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Initialize(object sender, EventArgs e)
        {
            ctx = SynchronizationContext.Current;
            mre.Set();
            // Unsubscribing makes the capture run only once, on the first idle.
            Application.Idle -= Initialize;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (ctx != null)
                {
                    // Sends ExitThread to the loop thread, since it ends the message loop of the
                    // thread that calls it.
                    ctx.Send(_ => Application.ExitThread(), null);
                }

                ctx = null;
            }
            Disposed = true;
        }
    }
}
