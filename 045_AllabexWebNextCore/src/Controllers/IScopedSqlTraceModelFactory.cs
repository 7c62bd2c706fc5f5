/*
 * Builds a SqlTraceModel for a data source and trace identifier, and returns it wrapped in IOwned.
 */
using Allabex.Utilities;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.SQLAdmin;
using Allabex.Core;
using Allabex.Core.Data.SqlTrace;

namespace Allabex.WebNext.Core.Controllers;

public interface IScopedSqlTraceModelFactory
{
    IOwned<SqlTraceModel> CreateModel(DataSource dataSource, SqlTraceIdentifier identifier);
}
