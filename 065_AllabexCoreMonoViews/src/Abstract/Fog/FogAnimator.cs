/*
 * Runs fades for any number of Fog objects on one shared background thread. Animate wraps a fog in
 * a FogInfo and, if it can fade, adds it to a static list and starts the thread on first use;
 * StopAnimate removes it. About every 50 ms the thread lowers each entry's level by its step
 * toward a floor and marks it dirty, but it never touches the appearance. Callers push the
 * computed levels with UpdateAlphaLevel or UpdateAlphaLevels. A reader/writer lock guards the
 * list, with Animate and StopAnimate as writers, and a monitor on each Fog guards that entry's
 * level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Abstract.Fog
{
    /// <summary>
    /// Анимирует появление/исчезновение интерфейса.
    /// </summary>
    public static class FogAnimator
    {
        /// <summary>
        /// Интервал в миллисекундах между изменениями прозрачности области.
        /// </summary>
        private const short ALPHA_LEVEL_PERIOD = 50;

        /// <summary>
        /// Readers are the animation loop and the update methods, which only iterate the list;
        /// writers are the methods that add or remove entries.
        /// </summary>
        private static readonly ReaderWriterLock m_rwFogListLock = new ReaderWriterLock();
        // Список областей, которые нужно анимировать
        private static List<FogInfo> m_fogInfoList = null;
        // Имеется хотя бы один не обновленный уровень непрозрачности (AlphaLevelDirty)
        private static bool m_anyAlphaLevelDirty = false;
        // Поток, который анимирует список областей (m_fogInfoList)
        private static Thread m_animationThread = null;

        /// <summary>
        /// Счетчик, указывающий для отдельного потока, сколько раз был вызван метод AquireWriterLock.
        /// </summary>
        [ThreadStatic]
        private static int m_threadWriterLockWaitCount = 0;

        /// <summary>
        /// Per-fog animation state. The current level starts at 255 and moves down to a floor,
        /// which is the resolved level for an animatable fog and 0 otherwise.
        /// </summary>
        private class FogInfo
        {
            private readonly Fog m_fog;
            private short m_alphaLevel;
            private readonly short m_alphaLevelLast;
            private readonly short m_alphaLevelStep;
            private bool m_alphaLevelDirty;
            private readonly bool m_animated;
            private EventHandler m_onAlphaLevelChangedHandler;

            public FogInfo(Fog fog)
            {
                this.m_fog = fog;
                this.m_animated = CanAnimate(fog);
                this.m_alphaLevel = 255;
                this.m_alphaLevelLast = (!this.m_animated) ? (short)0 : fog.AlphaLevelResolved;
                this.m_alphaLevelStep = fog.AlphaLevelStep;
            }

            public bool Animated
            {
                get { return m_animated; }
            }

            public short AlphaLevel
            {
                get { return this.m_alphaLevel; }
                set
                {
                    if (this.m_alphaLevel != value)
                    {
                        // The valid range runs from the floor up to 255; a value outside it throws
                        // even for a fog that is not animated.
                        if (value < AlphaLevelLast || value > 255)
                        {
                            throw new ArgumentException(String.Format("AlphaLevel is not valid. AlphaLevel must be between {0} and {1}.", AlphaLevelLast, 255), "value");
                        }
                        // A non-animated entry keeps its level at 255 and never becomes dirty or
                        // raises the handler.
                        if (this.Animated)
                        {
                            lock (this.m_fog)
                            {
                                this.m_alphaLevel = value;
                                this.m_alphaLevelDirty = true;
                            }
                            // The handler runs outside the fog lock, with the Fog as sender; when
                            // called from AnimateFogs this happens on the animation thread.
                            this.FireAlphaLevelChanged(EventArgs.Empty);
                        }
                    }
                }
            }

            public bool AlphaLevelDirty
            {
                get { return this.m_alphaLevelDirty; }
            }

            public EventHandler AlphaLevelChangedHandler
            {
                get { return this.m_onAlphaLevelChangedHandler; }
                set { this.m_onAlphaLevelChangedHandler = value; }
            }

            public short AlphaLevelStep
            {
                get { return this.m_alphaLevelStep; }
            }

            public short AlphaLevelLast
            {
                get { return this.m_alphaLevelLast; }
            }

            internal Fog Fog
            {
                get { return this.m_fog; }
            }

            /// <summary>
            /// Writes the level to the appearance only while the appearance is still alive; if it
            /// has been collected, the entry stays dirty.
            /// </summary>
            internal void UpdateAlphaLevel()
            {
                if (this.m_alphaLevelDirty)
                {
                    if (this.m_fog.Appearance.IsAlive)
                    {
                        var appearance = (MonoAppearanceBase)this.m_fog.Appearance.Target;
                        appearance.AlphaLevel = this.m_alphaLevel;
                        this.m_alphaLevelDirty = false;
                    }
                }
            }

            protected void FireAlphaLevelChanged(EventArgs e)
            {
                var handler = this.m_onAlphaLevelChangedHandler;
                if (handler != null)
                {
                    handler((this.m_fog), e);
                }
            }
        }

        /// <summary>
        /// True only for a live appearance that has a background image and whose resolved level is
        /// not 255, i.e. when there is something to fade.
        /// </summary>
        public static bool CanAnimate(Fog fog)
        {
            if (fog == null)
                return false;

            lock (fog)
            {
                if (!fog.Appearance.IsAlive)
                    return false;
                if (((MonoAppearanceBase)fog.Appearance.Target).ImageBackground == null)
                    return false;
                return (fog.AlphaLevelResolved != 255);
            }
        }

        public static void StopAnimate(Fog fog, EventHandler onAlphaLevelChangedHandler)
        {
            if ((fog == null) || (m_fogInfoList == null))
                return;

            // ReaderWriterLock deadlocks if a thread holding a reader lock asks for a writer lock,
            // so a held reader lock is upgraded here and later downgraded through the cookie
            // instead.
            bool haveLock = m_rwFogListLock.IsReaderLockHeld;
            LockCookie restoreLockCookie = new LockCookie();

            // The thread-static counter is non-zero only while this thread waits for the writer
            // lock; the finally restores it even if the request throws.
            m_threadWriterLockWaitCount++;
            try
            {
                if (haveLock)
                    restoreLockCookie = m_rwFogListLock.UpgradeToWriterLock(Timeout.Infinite);
                else
                    m_rwFogListLock.AcquireWriterLock(Timeout.Infinite);
            }
            finally
            {
                m_threadWriterLockWaitCount--;
                Debug.Assert(m_threadWriterLockWaitCount >= 0, "threadWriterLockWaitCount less than zero.");
            }

            try
            {
                for (int i = 0; i < m_fogInfoList.Count; ++i)
                {
                    FogInfo fogInfo = m_fogInfoList[i];
                    // Only the first entry for this fog is examined. It is removed when its
                    // handler matches (same reference, both null, or equal delegates), and the
                    // loop stops either way.
                    if (ReferenceEquals(fog, fogInfo.Fog))
                    {
                        if (onAlphaLevelChangedHandler == fogInfo.AlphaLevelChangedHandler ||
                            (onAlphaLevelChangedHandler != null && onAlphaLevelChangedHandler.Equals(fogInfo.AlphaLevelChangedHandler)))
                        {
                            m_fogInfoList.Remove(fogInfo);
                            fogInfo.AlphaLevelChangedHandler = null;
                        }
                        break;
                    }
                }
            }
            finally
            {
                if (haveLock)
                    m_rwFogListLock.DowngradeFromWriterLock(ref restoreLockCookie);
                else
                    m_rwFogListLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Анимирует область.
        /// </summary>
        public static void Animate(Fog fog, EventHandler onAlphaLevelChangedHandler)
        {
            if ((fog == null))
                return;

            FogInfo fogInfo;
            // FogInfo reads the fog's appearance and resolved level, so it is built under the
            // fog's monitor; CanAnimate locks it again, which monitors allow.
            lock (fog)
            {
                fogInfo = new FogInfo(fog);
            }

            // Сначала удаляем его из списка
            FogAnimator.StopAnimate(fog, onAlphaLevelChangedHandler);

            // Removing and re-adding take the writer lock separately, so other threads can run
            // between the two steps; the same upgrade logic as in StopAnimate applies.
            bool haveLock = m_rwFogListLock.IsReaderLockHeld;
            LockCookie restoreLockCookie = new LockCookie();

            m_threadWriterLockWaitCount++;
            try
            {
                if (haveLock)
                    restoreLockCookie = m_rwFogListLock.UpgradeToWriterLock(Timeout.Infinite);
                else
                    m_rwFogListLock.AcquireWriterLock(Timeout.Infinite);
            }
            finally
            {
                m_threadWriterLockWaitCount--;
                Debug.Assert(m_threadWriterLockWaitCount >= 0, "threadWriterLockWaitCount less than zero.");
            }
            // A fog that cannot animate is only removed by the StopAnimate call above, so calling
            // Animate on a fog whose resolved level is 255 just stops any earlier fade.
            try
            {
                // Если указанная для анимирования область действительно может анимироваться, то добавляем его в список
                if (fogInfo.Animated)
                {
                    if (m_fogInfoList == null)
                    {
                        m_fogInfoList = new List<FogInfo>();
                    }

                    fogInfo.AlphaLevelChangedHandler = onAlphaLevelChangedHandler;
                    m_fogInfoList.Add(fogInfo);

                    // The thread is created once and never cleared, so later calls only append to
                    // the list that the running loop already reads.
                    if (m_animationThread == null)
                    {
                        // Если поток, который анимирует все области еще не запущен, то запускаем его
                        m_animationThread = new Thread(new ThreadStart(AnimateFogs));
                        m_animationThread.Name = typeof(FogAnimator).Name;
                        // As a background thread it does not keep the process alive despite its
                        // endless loop.
                        m_animationThread.IsBackground = true;
                        m_animationThread.Start();
                    }
                }
            }
            finally
            {
                if (haveLock)
                    m_rwFogListLock.DowngradeFromWriterLock(ref restoreLockCookie);
                else
                    m_rwFogListLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Обновляет указанную анимируемую область.
        /// </summary>
        public static void UpdateAlphaLevel(Fog fog)
        {
            if ((fog == null))
                return;

            // Pushes the level of the given fog and reports whether any entry is still dirty; it
            // stops scanning once it has seen the fog and found a dirty entry, since the result is
            // then already true. With entries A and B both dirty and fog B given, A sets the flag,
            // B is pushed, and the loop breaks returning true, so A is left for a later update.
            Func<Fog, bool> updater = delegate(Fog fog2)
            {
                bool anyAlphaLevelDirty = false;
                bool wait = false;
                foreach (FogInfo fogInfo in m_fogInfoList)
                {
                    if (ReferenceEquals(fog2, fogInfo.Fog))
                    {
                        if (fogInfo.AlphaLevelDirty)
                        {
                            lock (fogInfo.Fog)
                            {
                                fogInfo.UpdateAlphaLevel();
                            }
                        }
                        wait = true;
                    }
                    if (fogInfo.AlphaLevelDirty)
                    {
                        anyAlphaLevelDirty = true;
                    }
                    if (anyAlphaLevelDirty && wait != false)
                    {
                        break;
                    }
                }
                return anyAlphaLevelDirty;
            };
            InternalUpdateAlphaLevel(fog, updater);
        }

        /// <summary>
        /// Обновляет все анимируемые области.
        /// </summary>
        public static void UpdateAlphaLevels()
        {
            // Pushes every dirty entry and returns false. This clears the shared flag even for
            // entries whose appearance was collected; the animation thread raises the flag again
            // on its next pass while any entry stays dirty.
            Func<Fog, bool> updater = (Fog fog) =>
            {
                foreach (FogInfo fogInfo in m_fogInfoList)
                {
                    lock (fogInfo.Fog)
                    {
                        fogInfo.UpdateAlphaLevel();
                    }
                }
                return false;
            };
            InternalUpdateAlphaLevel(null, updater);
        }

        private static void InternalUpdateAlphaLevel(Fog fog, Func<Fog, bool> updater)
        {
            if (!m_anyAlphaLevelDirty || m_fogInfoList == null)
            {
                // Если все обновлены или нет анимируемых областей, то возвращаемся
                return;
            }
            // The counter is thread-static, so this sees only the calling thread's own writer-lock
            // requests, i.e. a call made re-entrantly while that thread waits in Animate or
            // StopAnimate.
            if (m_threadWriterLockWaitCount > 0)
            {
                // Поток для анимирования запрашивает блокировку на запись, обновим уровни чуть позже
                return;
            }
            // A reader lock is enough because the updaters only iterate the list; writes to each
            // entry are guarded by the fog monitors.
            m_rwFogListLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // The updater's result becomes the new flag, so the flag is cleared only when the
                // scan found nothing left dirty.
                m_anyAlphaLevelDirty = updater(fog);
            }
            finally
            {
                m_rwFogListLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Анимирует список областей (m_fogInfoList).
        /// </summary>
        private static void AnimateFogs()
        {
            // The thread is started only after Animate has created the list, so the list is not
            // null here.
            Debug.Assert(m_fogInfoList != null, "Null fogs list");

            // Главный цикл анимации
            while (true)
            {
                m_rwFogListLock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    foreach (FogInfo fogInfo in m_fogInfoList)
                    {
                        // The level only moves while it stays above the floor and is clamped to
                        // it. With a level of 255, step 40 and floor 100, it goes 215, 175, 135
                        // and then 100.
                        if (fogInfo.AlphaLevel > fogInfo.AlphaLevelLast)
                        {
                            fogInfo.AlphaLevel = (short)Math.Max(fogInfo.AlphaLevel - fogInfo.AlphaLevelStep, fogInfo.AlphaLevelLast);
                        }
                        // Entries at their floor stay in the list but stop changing; once their
                        // level has been pushed, they no longer set the flag.
                        if (fogInfo.AlphaLevelDirty)
                        {
                            m_anyAlphaLevelDirty = true;
                        }
                    }
                }
                finally
                {
                    m_rwFogListLock.ReleaseReaderLock();
                }
                // The period is 50 ms, so a fade from 255 to 100 with step 40 takes about four
                // ticks, or 200 ms.
                Thread.Sleep(ALPHA_LEVEL_PERIOD);
            }
        }
    }
}
