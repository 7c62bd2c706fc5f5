using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The settings screen of a scheduled task whose own settings are those of a job that exchanges messages with a remote system: the connection to its data base
    /// (<see cref="RemoteMessagingSettings"/>).
    /// </summary>
    public class RemoteMessagingSettingsPresentable : ICustomTaskPresentable
    {
        private RemoteMessagingSettings m_settings;

        public ICustomTaskSettings Settings
        {
            get { return m_settings = m_settings ?? new RemoteMessagingSettings(); }
            set { m_settings = (RemoteMessagingSettings)value; }
        }
    }
}
