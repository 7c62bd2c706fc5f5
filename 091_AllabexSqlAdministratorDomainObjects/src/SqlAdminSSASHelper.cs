using System;
using System.Collections.Specialized;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// The analysis-services operations of the administrator, run by DomainProxy for
    /// SsasOperationsController. They need the analysis management objects (AMO) of Windows,
    /// which this build does not have: every operation says so.
    /// </summary>
    public class SqlAdminSSASHelper
    {
        private static Exception NoAmo()
        {
            return new NotSupportedException("Службы анализа недоступны: объекты управления AMO есть только в Windows.");
        }

        public object TestConnection(CommandArguments arguments) { throw NoAmo(); }
        public string GetServerProperties(CommandArguments arguments) { throw NoAmo(); }
        public SSASResult RestoreDB(CommandArguments arguments) { throw NoAmo(); }
        public SSASResult BackupDB(CommandArguments arguments) { throw NoAmo(); }
        public SSASResult GetRoleMembers(CommandArguments arguments) { throw NoAmo(); }
        public RoleProperties GetRoleProperties(CommandArguments arguments) { throw NoAmo(); }
        public SSASResult AddRole(CommandArguments arguments) { throw NoAmo(); }
        public SSASResult EditRole(CommandArguments arguments) { throw NoAmo(); }
        public ITreeStruct<ILeaf> GetSsasRoles(CommandArguments arguments) { throw NoAmo(); }
        public ITreeStruct<ILeaf> GetSsasCubes(CommandArguments arguments) { throw NoAmo(); }
    }
}
