using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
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
    /// The access of a user to the buttons of an object's toolbar (through
    /// <see cref="ToolbarAccessAdapter"/>): the buttons (<see cref="BaseViewableOutcomeInfo.Outcome"/>)
    /// and those whose access the user changed and that are not saved yet.
    /// </summary>
    public class ToolbarAccessModel : BaseViewableOutcomeInfo, ISimpleModel
    {
        private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();

        public ToolbarAccessModel(DataSource dataSource, ToolbarAccessIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = identifier;
            Changes = new List<INavigationItem>();
        }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The buttons whose access differs from the saved one.</summary>
        public List<INavigationItem> Changes { get; private set; }

        private ToolbarAccessAdapter CreateAdapter()
        {
            return new ToolbarAccessAdapter(new AdapterContext(DataSource, m_dbAccessProvider));
        }

        /// <summary>Loads the buttons with the user's access.</summary>
        public void Load()
        {
            Outcome = CreateAdapter().LoadOutcomeAsync(new CommandArguments(DataSource), (ToolbarAccessIdentifier)OutcomeIdentifier).GetAwaiter().GetResult();
        }

        /// <summary>Saves the access of the changed buttons.</summary>
        public ISaveResult Save(object saveParameters)
        {
            return CreateAdapter().SaveChangesAsync(new CommandArguments(DataSource), (ToolbarAccessIdentifier)OutcomeIdentifier, Changes).GetAwaiter().GetResult();
        }
    }
}
