/*
 * Wraps a raw window handle as an IWin32Window, the owner type WinForms dialogs accept. FindWindow
 * imports the User32 lookup of a top-level window by class name or title.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Allabex.UpdateService.Installers
{
    public class WindowHandle : IWin32Window
    {
        public WindowHandle(IntPtr handle)
        {
            this.Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        [DllImport("User32", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    }
}
