using System;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
    /// <summary>
    /// The window of the configuration of the application's updates (the menu command ConfigureApplicationUpdate).
    /// Its older version (Presenters/SvodUpdateConfigurePresenter, which stays out) works on an update type no part
    /// has, and the configuration's form is shown in no other part, so it refuses.
    /// </summary>
    public class UpdateConfigurePresenter : SimplePresenter
    {
        /// <summary>Opens the window of the configuration of the updates.</summary>
        public new void BeginOpen()
        {
            throw new NotSupportedException("The configuration of the application's updates (its update type and form) is shown in no part.");
        }
    }
}
