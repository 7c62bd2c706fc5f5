using System;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The "About" window: versions of the application, the database and the application server,
    /// the registration; the versions and the registration arrive after the window shows.
    /// </summary>
    public interface IAboutView : IBaseNestedView
    {
        event EventHandler VersionHistoryOpen;

        void UpdateAppServerVersion(Exception error);

        void UpdateRegistrInfo(string info);
    }
}
