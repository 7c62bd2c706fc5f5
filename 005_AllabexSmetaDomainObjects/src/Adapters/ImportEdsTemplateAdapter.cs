/*
 * Runs dbo.[GET_EDS_TEMPLATE] for an object code on a connection opened and disposed within the
 * call. It converts the single scalar returned to a bool with Convert.ToBoolean and wraps that in
 * a BoolResult.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class ImportEdsTemplateAdapter : BaseAdapter
{
	public ImportEdsTemplateAdapter(IAdapterContext context)
		: base(context)
	{
	}

	public async Task<BoolResult> GetEdsTemplateAsync(string objCode, CancellationToken cancellationToken = default)
	{
		using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
		return new BoolResult(Convert.ToBoolean(await ExecuteScalarAsync(connection, null, CommandType.StoredProcedure, "dbo.[GET_EDS_TEMPLATE]", cancellationToken, Param("cObjCode", ParameterDirection.Input, objCode))));
	}
}
