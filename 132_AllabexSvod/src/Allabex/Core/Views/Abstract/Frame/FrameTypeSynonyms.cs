/*
 * Gives FrameType more names, each returning an existing member. A name and its target are the
 * same value, so code cannot tell which name was used. Many names fall onto a few kinds: six onto
 * Main, six onto Dialog and eight onto MDIChild.
 */
namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// The other names the presenters give the kinds of frames (each the same kind as the member it returns).
    /// </summary>
    public static class FrameTypeSynonyms
    {
        /// <summary>
        /// These are static extension properties, used as FrameType.Window. They are not enum
        /// constants, so they cannot be used as switch case labels, and Enum.Parse or ToString
        /// never produces these names.
        /// </summary>
        extension(FrameType)
        {
            public static FrameType ActiveWindow => FrameType.CurrentFrame;
            public static FrameType Application => FrameType.Main;
            public static FrameType ApplicationFrame => FrameType.Main;
            public static FrameType MainFrame => FrameType.Main;
            public static FrameType TopLevelWindow => FrameType.Main;
            public static FrameType Window => FrameType.Main;
            // WINDOW and Window differ only in case and both give Main.
            public static FrameType WINDOW => FrameType.Main;
            public static FrameType AsDialog => FrameType.Dialog;
            public static FrameType modal => FrameType.Dialog;
            public static FrameType ModalForm => FrameType.Dialog;
            public static FrameType ModalDialog => FrameType.Dialog;
            public static FrameType ModalFrame => FrameType.Dialog;
            public static FrameType AlphaBlendModal => FrameType.Dialog;
            public static FrameType Background => FrameType.View;
            public static FrameType Base => FrameType.Normal;
            // DEFAULT and FORM differ from their targets only in case.
            public static FrameType DEFAULT => FrameType.Default;
            public static FrameType FORM => FrameType.Form;
            public static FrameType Child => FrameType.MDIChild;
            public static FrameType Document => FrameType.MDIChild;
            public static FrameType DocumentFrame => FrameType.MDIChild;
            public static FrameType MDITab => FrameType.MDIChild;
            public static FrameType MDI_Frame => FrameType.MDIChild;
            public static FrameType Tabbed => FrameType.MDIChild;
            public static FrameType TabFrame => FrameType.MDIChild;
            public static FrameType MainFrameTab => FrameType.MDIChild;
            public static FrameType Dock => FrameType.DockWindow;
            public static FrameType EMBEDDED => FrameType.Control;
            public static FrameType UserControl => FrameType.Control;
            public static FrameType ModalChild => FrameType.ModalChildMDI;
            public static FrameType PersonalWindow => FrameType.UserWindow;
            // Popup differs from the target PopUp only in the case of one letter.
            public static FrameType Popup => FrameType.PopUp;
        }
    }
}
