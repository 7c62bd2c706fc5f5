using Allabex.Core.Data;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// What the database calls of a presenter work with.
    /// </summary>
    public static class PresenterSessionExtensions
    {
        extension(IPresenter presenter)
        {
            /// <summary>The connection settings of the presenter's data source.</summary>
            public Allabex.DbClient.IDbSessionContext SessionContext => new CommandArguments(presenter.DataSource);
        }
    }
}
