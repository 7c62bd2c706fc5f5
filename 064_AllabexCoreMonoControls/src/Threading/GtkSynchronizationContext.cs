using System;

namespace Allabex.Core.MonoControls.Threading
{
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// SynchronizationContext that marshals work onto the GTK main loop; it must be built on the UI
    /// thread, which is confirmed asynchronously on the first main-loop iteration.
    /// </summary>
    public class GtkSynchronizationContext : SynchronizationContext
    {
        #region Fields

        private const string GTK_SYNC_CONTEXT_NOT_CREATED_ON_UI_THREAD
            = "Контекст синхронизации GtkSynchronizationContext должен быть создан в UI потоке!";

        #endregion

        #region Properties

        /// <summary>
        /// Свойство, которое устанавливается из контекста экрана для того, чтобы ThreadManager использовал 
        /// его для создания задач
        /// </summary>
        public static SynchronizationContext MainThreadSynchronizationContext { get; set; }

        #endregion

        #region Constructors

        public GtkSynchronizationContext()
        {
            // Only the constructing thread is recorded now; the GUI thread is learned later inside
            // the queued callback.
            m_ctorThread = Thread.CurrentThread;

            // Until the main loop runs this callback m_guiThread stays null, and Post or Send
            // throw.
            Gtk.Application.Invoke((object o, EventArgs args) => {
                    m_guiThread = Thread.CurrentThread;
                    Debug.Assert(
                        m_ctorThread.Equals(m_guiThread), GTK_SYNC_CONTEXT_NOT_CREATED_ON_UI_THREAD);
                    if (!m_ctorThread.Equals(m_guiThread))
                    {
                        Debug.WriteLine(GTK_SYNC_CONTEXT_NOT_CREATED_ON_UI_THREAD);
                        Console.WriteLine(GTK_SYNC_CONTEXT_NOT_CREATED_ON_UI_THREAD);
                    }
                });
        }

        #endregion

        private void CheckCorrectInit()
        {
            if (m_guiThread == null)
            {
                throw new InvalidOperationException("UI поток не найден!");
            }
            // A context built on a worker thread stays unusable even after the main loop has
            // started.
            if (!m_ctorThread.Equals(m_guiThread))
            {
                throw new InvalidOperationException(
                    GTK_SYNC_CONTEXT_NOT_CREATED_ON_UI_THREAD);
            }
        }

        ///<summary>
        ///            Dispatches an asynchronous message to a synchronization context.
        ///            </summary>
        ///
        ///<param name="d">The System.Threading.SendOrPostCallback delegate to call.</param>
        ///<param name="state">The object passed to the delegate.</param>
        public override void Post(SendOrPostCallback d, object state)
        {
            CheckCorrectInit();
            Console.WriteLine("-----------------------------------------------------------");
            Console.WriteLine("-----------------------------------------------------------");
            Console.WriteLine(new TraceEventCache().Callstack);
            Console.WriteLine("-----------------------------------------------------------");
            Console.WriteLine("-----------------------------------------------------------");

            // Application.Invoke queues the delegate on the main loop and returns without waiting.
            Gtk.Application.Invoke((object o, EventArgs args) => d(state));
        }

        ///<summary>
        ///            Dispatches a synchronous message to a synchronization context.
        ///            </summary>
        ///
        ///<param name="d">The System.Threading.SendOrPostCallback delegate to call.</param>
        ///<param name="state">The object passed to the delegate.</param>
        ///<exception cref="System.InvalidOperationException">Если UI поток не найден или контекст создан не в UI потоке</exception>
        public override void Send(SendOrPostCallback d, object state)
        {
            CheckCorrectInit();
            // When called on the constructing thread, which the checks above make the UI thread,
            // the delegate runs inline; posting and waiting there would block the loop that must
            // run it.
            if (m_ctorThread != Thread.CurrentThread)
            {
                using (ManualResetEvent manualResetEvent = new ManualResetEvent(false))
                {
                    Post((object o) =>
                    {
                        // The event is set in finally so an exception in the delegate does not
                        // leave the caller waiting forever.
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            manualResetEvent.Set();
                        }
                    }, null);
                    // Blocks until the UI thread has run the delegate; the using block disposes
                    // the event only afterwards.
                    manualResetEvent.WaitOne();
                }
            }
            else
            {
                d(state);
            }
        }

        #region Private Fields

        private readonly Thread m_ctorThread;
        private Thread m_guiThread;

        #endregion
    }
}
