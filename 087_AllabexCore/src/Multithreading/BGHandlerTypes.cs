namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Kind of a background handler, as the caller of <see cref="MTManager.GetBGHandler"/> asks
    /// for it: how the user interface shows the operation while it runs. Every kind runs the
    /// operation the same way (see <see cref="BackgroundHandler"/>).
    /// </summary>
    public enum BGHandlerTypes
    {
        Default = 0,
        Forced,
        Wait,
        Modal,
        ModalPopup,
        NoModalNoCloseBox,
        BGForm,
        Progress,
        StatusBar,
        SilentBackground,
        Empty,
        Single,
        Placement,
        View,
        WinClient,
        WinViews,
        WinControlBGHandler,
        GuiComponentBlocking,
        CircleBackgroundHandler,
        StandartBackgroundHandler,
        SimpleBgHandler,
        ExtendedDualMode,
        CancelableNoOwner,
        FormExecute,
        UseyBarProgress,
        Alert,
        Control3D,
        Thread,

        /// <summary>The handler shows its waiting state at once (no delay).</summary>
        NoDelay,

        /// <summary>The operations of one model run one after another over one connection.</summary>
        SingleModelConnection,

        /// <summary>The standard handler of a scheduled task.</summary>
        TaskBgStandard,

        /// <summary>The standard handler of a view.</summary>
        ViewBgStandard,

        /// <summary>The operation runs without blocking the caller.</summary>
        Async,

        /// <summary>The caller waits for the operation.</summary>
        Sync,

        /// <summary>The handler of the view context that starts the operation.</summary>
        ViewContext,

        /// <summary>The operations run one after another in a queue.</summary>
        OperationsQueue,

        /// <summary>Only one operation runs in the background at a time.</summary>
        OnlyOneOperationInBackground,

        /// <summary>The operation runs in the foreground (the user waits).</summary>
        Foreground,

        /// <summary>Operations run side by side.</summary>
        Parallel,

        /// <summary>Operations run side by side without blocking the view.</summary>
        NonBlockingParallel,

        /// <summary>The user interface is blocked while the operation runs.</summary>
        Blocker,

        /// <summary>A worker of the caller's own kind.</summary>
        WorkerCustom,

        /// <summary>The handler of a Windows form.</summary>
        WinForm,

        /// <summary>A short operation (no waiting window).</summary>
        Short,

        /// <summary>The handler of the consolidation (svod) operations.</summary>
        SVOD,

        /// <summary>The operation runs apart from the others.</summary>
        SEPARATED,

        /// <summary>The handler of an operation of the operations list.</summary>
        OPERATION_HANDLER,

        /// <summary>The operation runs and may be cancelled.</summary>
        DoAndCancel,

        /// <summary>The user can cancel the operation.</summary>
        Cancellable
    }
}
