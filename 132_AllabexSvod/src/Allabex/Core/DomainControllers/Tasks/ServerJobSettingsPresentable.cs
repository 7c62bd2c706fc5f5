using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// The settings screen of a scheduled task whose own settings are those of a server job: the connection to its data base and the command it runs
    /// (<see cref="ServerJobSettings"/>).
    /// </summary>
    public class ServerJobSettingsPresentable : ICustomTaskPresentable
    {
        private ServerJobSettings m_settings;

        public ICustomTaskSettings Settings
        {
            get { return m_settings = m_settings ?? new ServerJobSettings(); }
            set { m_settings = (ServerJobSettings)value; }
        }
    }
}
