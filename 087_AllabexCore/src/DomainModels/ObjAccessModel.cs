using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Objects;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The access of a user to the objects (through <see cref="ObjAccessAdapter"/>): the rights an
    /// object may be given, the objects (<see cref="BaseViewableOutcomeInfo.Outcome"/>, an
    /// <see cref="AccessOutcome"/>) and those whose access the user changed and that are not saved yet.
    /// </summary>
    public class ObjAccessModel : BaseViewableOutcomeInfo, ISimpleModel
    {
        private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();

        public ObjAccessModel(DataSource dataSource, ObjAccessIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = identifier;
            Rights = new AccessOptions();
            Changes = new List<INavigationItem>();
        }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The rights an object may be given.</summary>
        public AccessOptions Rights { get; private set; }

        /// <summary>The objects whose access differs from the saved one.</summary>
        public List<INavigationItem> Changes { get; private set; }

        private ObjAccessAdapter CreateAdapter()
        {
            return new ObjAccessAdapter(new AdapterContext(DataSource, m_dbAccessProvider));
        }

        /// <summary>Loads the rights and the objects with the user's access.</summary>
        public void Load()
        {
            var adapter = CreateAdapter();
            Rights = adapter.GetOptionsAsync(new CommandArguments(DataSource)).GetAwaiter().GetResult();
            Outcome = adapter.LoadOutcomeAsync(new CommandArguments(DataSource), (ObjAccessIdentifier)OutcomeIdentifier).GetAwaiter().GetResult();
        }

        /// <summary>Saves the access of the changed objects.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return CreateAdapter().SaveChangesAsync(new CommandArguments(DataSource), (ObjAccessIdentifier)OutcomeIdentifier, Changes).GetAwaiter().GetResult();
        }
    }
}
