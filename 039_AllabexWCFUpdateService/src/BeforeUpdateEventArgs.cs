/*
 * Mutable event data for a pending update: the application name, the target version and a
 * CancelUpdate flag that handlers may set and the raiser can read back afterwards.
 */
using System;

using Allabex.WCF.Common;

namespace Allabex.WCF.UpdateService
{
    [Serializable]
    public class BeforeUpdateEventArgs : ServiceEventArgsBase
    {
        private bool m_CancelUpdate;
        private string m_UpdateAppName;
        private Version m_UpdateVersion;

        public BeforeUpdateEventArgs()
        { }

        public bool CancelUpdate
        {
            get { return m_CancelUpdate; }
            set { m_CancelUpdate = value; }
        }
        public string UpdateAppName
        {
            get { return m_UpdateAppName; }
            set { m_UpdateAppName = value; }
        }
        public Version UpdateVersion
        {
            get { return m_UpdateVersion; }
            set { m_UpdateVersion = value; }
        }
        public override string ToString()
        {
            // UpdateVersion is formatted through Version.ToString, and a null name or version
            // becomes empty text in the message.
            return string.Format("Запрос на обновление приложения '{0}' до версии {1}", UpdateAppName, UpdateVersion);
        }
    }
}
