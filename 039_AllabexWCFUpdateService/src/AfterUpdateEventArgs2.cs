/*
 * Event data carried after an update attempt. It holds an UpdateInfo2 whose Exists flag decides
 * which message ToString produces. The parameterless constructor starts with an empty UpdateInfo2,
 * while the other constructor stores whatever it is given, including null.
 */
using System;

using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    [Serializable]
    public class AfterUpdateEventArgs2 : ServiceEventArgsBase
    {
        private UpdateInfo2 m_UpdateInfo;

        public AfterUpdateEventArgs2()
        {
            UpdateInfo = new UpdateInfo2();
        }
        public AfterUpdateEventArgs2(UpdateInfo2 updateInfo)
        {
            UpdateInfo = updateInfo;
        }

        public UpdateInfo2 UpdateInfo
        {
            get { return m_UpdateInfo; }
            set { m_UpdateInfo = value; }
        }

        public override string ToString()
        {
            // A null UpdateInfo can come from the second constructor or the setter, and it yields
            // an empty string rather than a message.
            if (UpdateInfo != null)
            {
                if (UpdateInfo.Exists)
                    return string.Format("Приложение '{0}' обновлено до версии {1}", UpdateInfo.AppName, UpdateInfo.Version);
                else
                    return string.Format("Обновление приложения '{0}' до версии {1} не выполнено.", UpdateInfo.AppName, UpdateInfo.Version);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
