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

        /// <summary>A form in a window of its own beside the main window (the SQL trace, a record edit form).</summary>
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
        ModalChildMDI,

        /// <summary>A window of the desktop (the main window's work area).</summary>
        Desktop,

        /// <summary>A frame (tab) of the desktop work area.</summary>
        DesktopFrame,

        /// <summary>A dockable pane kept once per key (opened again, the existing pane is shown).</summary>
        KeyDockable,

        /// <summary>A frame in a window of its own.</summary>
        Window_Frame,

        /// <summary>The view is made and drawn before it is shown (a list prepared in advance).</summary>
        Prerender,

        /// <summary>A window of the user's own (not docked in the main window).</summary>
        UserWindow,

        /// <summary>A frame of the web host drawn with its style sheets.</summary>
        Css3,

        /// <summary>A window of the advanced (secondary) tools, with the text its frame info gives.</summary>
        ADVANCED,

        /// <summary>A frame made for one use, not kept by the host.</summary>
        AdHoc,

        /// <summary>A dialog that stays open on its own and can be minimized.</summary>
        AutonomousBlendMinimizableDialog,

        /// <summary>A frame without header or decorations.</summary>
        Blank,

        /// <summary>A dialog form shown once (opened again, the open one is shown).</summary>
        DialogFormSingle,

        /// <summary>A frame the user can drag.</summary>
        Draggable,

        /// <summary>The frame of a dictionary's edit form.</summary>
        EditDictionary,

        /// <summary>A floating frame that closes with a yes/no (cancel) result.</summary>
        FloatingFrameWithCancelBooleanResult,

        /// <summary>A frame that fills the whole work area.</summary>
        Full,

        /// <summary>Panels stacked side by side.</summary>
        HorizontalStack,

        /// <summary>A control in the main window's work area.</summary>
        MainControl,

        /// <summary>A modal form divided into panes.</summary>
        ModalFormDivide,

        /// <summary>The "my computer" panel of the file browser.</summary>
        MyComputer,

        /// <summary>The frame of the options (settings) form.</summary>
        OptionsForm,

        /// <summary>A frame shown only over its parent window.</summary>
        ParentWindowOnly,

        /// <summary>A pop-up frame beside the control that opens it.</summary>
        PopUp,

        /// <summary>A frame that opens, does its process and closes.</summary>
        ProcessOpenOrClose,

        /// <summary>A window with a tab of results.</summary>
        ResultTabWindow,

        /// <summary>One panel alone.</summary>
        SinglePanel,

        /// <summary>A tab kept once (opened again, the existing tab is shown).</summary>
        SingleTab,

        /// <summary>A small window of its own.</summary>
        SmallWindow,

        /// <summary>A frame nested in a multilevel view.</summary>
        SubMultilevel,

        /// <summary>The frame of the task list.</summary>
        TaskList,

        /// <summary>A frame without a background of its own.</summary>
        Transparent,

        /// <summary>A utility control (a tool panel) of the view that opens it.</summary>
        UtilityControl,

        /// <summary>A window with a short header.</summary>
        WindowShortHeader,

        /// <summary>A panel.</summary>
        Panel
    }
}
