/*
 * Lazily fetches the project classifier on first read of ProjectClass, logging the command
 * arguments and caching the result in m_projectClass for later reads.
 */
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.DomainControllers
{
    public class SqlAdminProjectClassController : ProjectClassController
    {
        /// <summary>
        /// Классификатор проекта
        /// </summary>
        public new static ProjectClass ProjectClass
        {
            get
            {
                if (m_projectClass == null)
                {
                    var args = CommandArgumentsBuilder.Create();

                    Loggers.Main.Info("Получение объекта инициализации комплекса " + args);

                    // A null result leaves the cache empty, so the next read fetches again; the
                    // hiding property is used only when called through this class.
                    m_projectClass = DomainProxy<ProjectClass>.ExecuteCommand(new ProjectClassHelper().GetProjectClass, args);
                }

                return m_projectClass;
            }
        }
    }
}
