/*
 * Runs a callback on each added item on the thread pool and lets the caller block until every item
 * has finished. A shared counter starts at one. AddItem raises it before queueing, and each
 * finished item and the Wait call lower it. Whichever brings it to zero sets the event that Wait
 * blocks on.
 */
using System.Threading;
using System;

namespace Allabex.SMU.ROI.Utils
{
    /// <summary>
    /// Позволяет Выполнить действие над всеми элементами ассинхронно
    /// </summary>
    public class AsyncItemAction<T>
    {
        private readonly Action<T> m_waitCallback;
        readonly ManualResetEvent m_handle = new ManualResetEvent(false);
        /// <summary>
        /// The extra one keeps the event unset until Wait runs, even if all items finish earlier.
        /// </summary>
        private long m_count = 1;

        /// <summary>
        /// Инициализирует экземпляр класса
        /// </summary>
        public AsyncItemAction(Action<T> waitCallback)
        {
            m_waitCallback = waitCallback;
        }

        /// <summary>
        /// Добавляет элемент для исполнения
        /// </summary>
        public void AddItem(T item)
        {
            Interlocked.Increment(ref m_count);
            ThreadPool.QueueUserWorkItem(WaitCallback, item);
        }

        /// <summary>
        /// Ожидает завершения всех асинхронных операций
        /// </summary>
        public void Wait()
        {
            if (Interlocked.Decrement(ref m_count) == 0)
            {
                m_handle.Set();
            }

            m_handle.WaitOne();
        }

        private void WaitCallback(object state)
        {
            try
            {
                T item = (T)state;

                if (m_waitCallback != null)
                {
                    m_waitCallback(item);
                }
            }
            finally
            {
                // In finally, so a throwing callback still counts as done.
                if (Interlocked.Decrement(ref m_count) == 0)
                {
                    m_handle.Set();
                }
            }
        }
    }
}
