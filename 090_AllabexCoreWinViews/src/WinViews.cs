using System.Windows.Forms;

namespace Allabex.Core.WinViews
{
    /// <summary>
    /// The WinForms user interface of the application: its main window and how its views are framed.
    /// </summary>
    public static class WinViews
    {
        /// <summary>
        /// The main window; null before it is made.
        /// </summary>
        public static Form MainForm { get; set; }

        /// <summary>
        /// How a view is framed: "MdiChild" for a window inside the main window, "Dialog" for a modal
        /// window, "Window" for another window, "Control" for a view inside a window; null for an
        /// object that is not a WinForms view.
        /// </summary>
        public static object GetViewFrameInfo(object view)
        {
            var form = view as Form;
            if (form != null)
            {
                if (form.MdiParent != null || form.IsMdiChild)
                    return "MdiChild";
                return form.Modal ? "Dialog" : "Window";
            }
            return view is Control ? "Control" : null;
        }
    }
}
