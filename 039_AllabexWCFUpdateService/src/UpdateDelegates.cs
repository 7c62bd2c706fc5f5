/*
 * Declares three event handler delegates for update events, each taking a sender and an event-args
 * object: two after-update forms and one before-update form.
 */
using System;

using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    #region AfterUpdate

    public delegate void AfterUpdateEventHandler(object sender, AfterUpdateEventArgs args);

    #endregion

    #region Version 2

    public delegate void AfterUpdateEventHandler2(object sender, AfterUpdateEventArgs2 args);

    #endregion

    #region BeforeUpdate

    public delegate void BeforeUpdateEventHandler(object sender, BeforeUpdateEventArgs args);

    #endregion
}
