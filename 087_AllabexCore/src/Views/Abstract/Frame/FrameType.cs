namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Kind of the frame (window, dialog, document tab, dock pane, explorer-bar group ...) a view
    /// is shown in. Names that stand for the same kind of frame share one value.
    /// </summary>
    public enum FrameType
    {
        Unknown = 0,

        /// <summary>The frame the view is built for when it has no other (its own window).</summary>
        Normal,

        /// <summary>An independent top-level window; the main window of the application.</summary>
        Main,
        Modeless = Main,

        /// <summary>A modal dialog over the main window.</summary>
        Dialog,
        Modal = Dialog,

        /// <summary>A document window (tab) of the main window's MDI area.</summary>
        MDIChild,
        Mdi = MDIChild,
        MDI = MDIChild,

        /// <summary>A form shown inside another form.</summary>
        ChildForm,

        /// <summary>A dockable pane of the main window.</summary>
        DockWindow,
        Dockable = DockWindow,

        /// <summary>A group of the explorer bar.</summary>
        ExplorerBarGroup,
        Group = ExplorerBarGroup,

        /// <summary>A control inside another view.</summary>
        Control,

        /// <summary>A tab page inside another view.</summary>
        Tab,

        /// <summary>A form hosted by another view's frame.</summary>
        Form,

        /// <summary>A view without a window of its own (its presenter works in the background).</summary>
        View,

        Standard,
        Default,

        // Frames of the waiting ("fog") styles of the host container.
        Window_Content,
        Window_Plains,
        CommonFog_Plains,
        LDM_Process,
        LDM_SqueezeText,
        Print_Schedule_Main,

        /// <summary>The frame of the view that opens it (the new view takes its place).</summary>
        CurrentFrame,

        /// <summary>A modal child window of the MDI main window.</summary>
        ModalChildMDI
    }
}
