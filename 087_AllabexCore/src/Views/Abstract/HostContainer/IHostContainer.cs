using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.Views.Abstract.HostContainer
{
    /// <summary>
    /// The container a frame hosts its view in. While the view's presenter works in the
    /// background the container covers the view ("fog") with a waiting panel and offers to
    /// cancel or retry the operation.
    /// </summary>
    public interface IHostContainer
    {
        string Text { get; set; }

        /// <summary>
        /// The background operation the container waits for; null when none.
        /// </summary>
        IBackgroundHandler BackgroundHandler { get; set; }

        /// <summary>
        /// A failed operation can be run again from the container.
        /// </summary>
        bool CanRetryBackgroundCommand { get; }

        IHostContainer ParentContainer { get; set; }

        /// <summary>
        /// The frame the container belongs to.
        /// </summary>
        IFrame ParentFrame { get; }

        bool IsFogged { get; }

        bool IsAnimated { get; }

        void Show();

        void Hide();

        void Refresh();

        /// <summary>
        /// Closes the view the container holds and shows the waiting panel.
        /// </summary>
        void Reset();

        /// <summary>
        /// Takes the view out of the container.
        /// </summary>
        void DetachContent();

        void Fog();

        void Unfog();

        void StartAnimation();

        void StopAnimation();

        /// <summary>
        /// Covers the view while <paramref name="asyncAction"/> runs the operation of
        /// <paramref name="bghandler"/> with <paramref name="message"/>.
        /// </summary>
        IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, Func<string, IAsyncResult> asyncAction);

        /// <summary>
        /// The operation has ended: shows the view again; false when the view stays covered (a
        /// failure that can be retried).
        /// </summary>
        bool BringToForeground(Exception error, bool cancelled);

        void ResetBackgroundHandler(Exception error, bool cancelled);

        void ApplyStyle(Style.HostContainerStyle hostContainerStyle);
    }
}
