/*
 * Filters and sorts a cached document list, merging in an initial filter kept in session storage.
 * Filter reads a stored dictionary through GetInitFilterFromSessionStorage, which looks it up by
 * the user's ClientId and a key built from the list cache service's SessionId. The first entry's
 * key becomes the filter object's InitFilter, and its values go ahead of the requested filter
 * property names. FilterAndSortAsync then runs with those columns and the session's sort columns,
 * and the row count is returned.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.ListCache.Abstract;
using Allabex.Core.ListCache.SqlFilter;
using Allabex.Utilities;
using Allabex.WebNext.Core.Cache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.List
{
	public class ListInnerFilter
	{
		/// <summary>
		/// The session lookup is skipped when userSession or sessionStorage is null, and columns
		/// stay null when no filters are given.
		/// </summary>
		public static async Task<DocumentListFilterResultDto> Filter<TAdapter, TIdentifier, TOutcome>(CancellationToken cancellationToken, UserSession userSession, IListCacheService<TAdapter, TIdentifier, TOutcome> listCacheService,
			ISessionStorage sessionStorage, DocumentsListFilterObject objFilter)
			where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
			where TIdentifier : DocumentListIdentifier
			where TOutcome : DocumentListOutcome, new()
		{
			List<string> errors = null;

			Dictionary<string, string[]> initFilter = null;
			if (userSession != null && sessionStorage != null)
				initFilter = await GetInitFilterFromSessionStorage<TAdapter, TIdentifier, TOutcome>(userSession, listCacheService, sessionStorage);

			string[] columns = null;
			if (objFilter.Filters.Length > 0)
				columns = objFilter.Filters.Select(f => f.Property).ToArray();

			if (!string.IsNullOrEmpty(initFilter?.FirstOrDefault().Key))
			{
				// An empty stored dictionary yields a default pair with a null key, so the check
				// above also skips this block in that case.
				objFilter.InitFilter = initFilter.FirstOrDefault().Key;

				List<string> oldList = initFilter.FirstOrDefault().Value?.ToList() ?? new List<string>();
				// Stored columns come first, then the requested ones.
				oldList.AddRange(columns?.ToList() ?? new List<string>());

				// For example, stored {"A": ["x"]} with a filter on "y" gives ["x", "y"]; if both
				// lists are empty, null is passed instead of an empty array.
				columns = oldList.Count == 0 ? null : oldList.ToArray();
			}

			var sorters = listCacheService.SessionData.SortColumns;
			int rowsCount = await listCacheService.FilterAndSortAsync(objFilter, columns, sorters, cancellationToken);

			DocumentListFilterResultDto rslt = new DocumentListFilterResultDto()
			{
				errors = errors,
				rowsCount = rowsCount
			};

			return rslt;
		}

		/// <summary>
		/// The result is whatever the storage returns for this client and key, possibly null.
		/// </summary>
		private static async Task<Dictionary<string, string[]>> GetInitFilterFromSessionStorage<TAdapter, TIdentifier, TOutcome>(UserSession userSession, IListCacheService<TAdapter, TIdentifier, TOutcome> listCacheService, ISessionStorage sessionStorage)
			where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
			where TIdentifier : DocumentListIdentifier
			where TOutcome : DocumentListOutcome, new()
		{
			var clientId = userSession.ClientId;
			var initFilterSessionKey = BuildInitFilterSessionStorageKey<TAdapter, TIdentifier, TOutcome>(listCacheService);
			var initFilter = await sessionStorage.GetAsync<Dictionary<string, string[]>>(clientId, initFilterSessionKey);

			return initFilter;
		}

		/// <summary>
		/// For example, a SessionId of "abc" gives the key "abc-fI".
		/// </summary>
		private static string BuildInitFilterSessionStorageKey<TAdapter, TIdentifier, TOutcome>(IListCacheService<TAdapter, TIdentifier, TOutcome> listCacheService)
			where TAdapter : DocumentListAdapter<TIdentifier, TOutcome>
			where TIdentifier : DocumentListIdentifier
			where TOutcome : DocumentListOutcome, new()
		{
			var key = $"{listCacheService.SessionId}-fI";
			return key;
		}
	}
}
