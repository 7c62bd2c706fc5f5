using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// A frame of the user interface (window, dialog, document tab, dock pane ...) that hosts a
    /// view in its <see cref="HostContainer"/>.
    /// </summary>
    public interface IFrame : IDisposable
    {
        FrameType FrameType { get; }

        /// <summary>
        /// What the frame shows (caption, icon, size) and the key of its saved layout.
        /// </summary>
        FrameInfo.FrameInfo FrameInfo { get; }

        IHostContainer HostContainer { get; }

        /// <summary>
        /// The frame is closing; cancelling keeps it open.
        /// </summary>
        event EventHandler<CancelEventArgs> FrameClosing;

        event EventHandler FrameClosed;

        /// <summary>
        /// Makes the frame (its window and container) with <paramref name="frameInfo"/>.
        /// </summary>
        void Init(FrameInfo.FrameInfo frameInfo);

        /// <summary>
        /// Takes the values set in <paramref name="frameInfo"/>.
        /// </summary>
        void ApplyFrameInfo(FrameInfo.FrameInfo frameInfo);

        /// <summary>
        /// Passes <paramref name="frameInfo"/> on to the view the frame already holds.
        /// </summary>
        void SyncNestedView(FrameInfo.FrameInfo frameInfo);

        void Show();

        void Show(ViewShowMode viewShowMode);

        /// <summary>
        /// Shows the frame and its view (<paramref name="showView"/>, run once the frame is shown).
        /// </summary>
        void ShowWithView(Action showView, ViewShowMode viewShowMode);

        /// <summary>
        /// Runs <paramref name="action"/> once, the next time the frame is shown.
        /// </summary>
        void HookShown(Action action);

        void Close();

        void StartAnimation();

        void StopAnimation(Image image);

        /// <summary>
        /// Covers the view while <paramref name="asyncAction"/> runs the operation.
        /// </summary>
        IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, Func<string, IAsyncResult> asyncAction, ViewShowMode viewShowMode);

        /// <summary>
        /// The operation has ended; true when no more is expected and the frame may close.
        /// </summary>
        bool BringToForeground(Exception error, bool cancelled);
    }
}
