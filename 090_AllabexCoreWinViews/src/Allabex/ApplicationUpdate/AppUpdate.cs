using System.ComponentModel;

namespace Allabex.ApplicationUpdate
{
    /// <summary>
    /// The update component of a WinForms application: the application context keeps one and hands
    /// it to the login (through <see cref="AppUpdateProxy"/>) so updates can be checked from there.
    /// </summary>
    public class AppUpdate : Component
    {
    }
}
