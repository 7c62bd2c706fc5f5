/*
 * Carries the outcome of an application update as event data. ToString reports, in Russian, either
 * that the application was updated to the given version or that the update to that version was not
 * performed, choosing by UpdateInfo.Exists.
 */
using System;

using Allabex.WCF.UpdateService.Common;
using Allabex.WCF.Common;

namespace Allabex.WCF.UpdateService
{
    [Serializable]
    public class AfterUpdateEventArgs : ServiceEventArgsBase
    {
        private UpdateInfo _UpdateInfo;

        public AfterUpdateEventArgs() : base() { UpdateInfo = new UpdateInfo(); }

        public UpdateInfo UpdateInfo { get { return _UpdateInfo; } set { _UpdateInfo = value; } }

        public override string ToString()
        {
            if (UpdateInfo.Exists)
                return string.Format("Приложение '{0}' обновлено до версии {1}", UpdateInfo.AppName, UpdateInfo.Version);
            else
                return string.Format("Обновление приложения '{0}' до версии {1} не выполнено.", UpdateInfo.AppName, UpdateInfo.Version);
        }
    }
}
