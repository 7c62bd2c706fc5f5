/*
 * Lazily loads a shared ProjectClass: the first read of the static property logs the request,
 * fetches the object through DomainProxy with ProjectClassHelper.GetProjectClass and stores it in
 * m_projectClass, and later reads return that stored value.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.DomainControllers
{
    /// <summary>
    /// Модель инициализации комплекса.
    /// </summary>
    public class SqlAdminProjectClassModel : ProjectClassModel
    {
        /// <summary>
        /// Получение объекта инициализации комплекса.
        /// </summary>
        public static new ProjectClass ProjectClass
        {
            get
            {
                // If the command returns null, the field stays null and the next read fetches
                // again.
                if (m_projectClass == null)
                {
                    var arguments = CommandArgumentsBuilder.Create();
                    ((ITextLogger)Loggers.Main).Info("Получение объекта инициализации комплекса " + arguments);
                    // Storing the result here lets later reads skip the domain call.
                    m_projectClass = DomainProxy<ProjectClass>.ExecuteCommand(new DomainCommand<ProjectClass>(new ProjectClassHelper().GetProjectClass), arguments);
                }
                return m_projectClass;
            }
        }

    }
}
