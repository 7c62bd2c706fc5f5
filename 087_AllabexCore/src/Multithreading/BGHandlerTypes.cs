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
        SingleModelConnection
    }
}
