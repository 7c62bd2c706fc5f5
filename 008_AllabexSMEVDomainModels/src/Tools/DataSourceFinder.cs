/*
 * Finds a data source either by complex id or by data source id. It returns a GetDataSource result
 * with an error kind and a message instead of throwing. Both public lookups pass a match predicate
 * and a message builder to one private search. In that search a matching main source wins
 * outright; otherwise exactly one eligible alternative must match.
 */
using System;
using System.Linq;
using Allabex.SMEV.Utils.Exceptions;

namespace Allabex.SMEV.DomainModels.Tools
{
	public class DataSourceFinder
	{
		private readonly IDataSourcesInfo m_dataSourcesInfo;

		public Core.Data.DataSource MainDataSource => m_dataSourcesInfo.MainDataSource;
		public System.Collections.Concurrent.ConcurrentBag<Core.Data.DataSource> AlternativeDataSources => m_dataSourcesInfo.AlternativeDataSources;

		public DataSourceFinder(IDataSourcesInfo dataSourcesInfo)
		{
			m_dataSourcesInfo = dataSourcesInfo;
		}

		public GetDataSource GetDataSourceByComplexId(int complexId, string complexName)
		{
			return GetDataSource(ds => ds.ComplexId == complexId, error => GetErrorMessageByComplexId(error, complexName));
		}

		private static string GetErrorMessageByComplexId(GetDataSourceError error, string complexName)
		{
			// The leading space keeps the sentence well formed either way: a name of "A" gives
			// "Комплекс A не найден.", while a null or empty name gives "Комплекс не найден.".
			if (!String.IsNullOrEmpty(complexName))
				complexName = " " + complexName;

            switch (error)
			{
				case GetDataSourceError.None:
					return null;
				case GetDataSourceError.NotFount:
					return "Комплекс" + complexName + " не найден.";
				case GetDataSourceError.MultipleFound:
					return "Найдено несколько комплексов" + complexName + ".";
				default:
					// Any value outside the three known cases throws rather than returning a
					// message.
					throw new UnexpectedEnumValueException<GetDataSourceError>(error);
			}
        }

		public GetDataSource GetDataSourceById(int dataSourceId, string dataSourceName)
		{
			return GetDataSource(ds => ds.Id == dataSourceId, error => GetErrorMessageById(error, dataSourceId, dataSourceName));
        }

		private static string GetErrorMessageById(GetDataSourceError error, int dataSourceId, string dataSourceName)
		{
			if (!String.IsNullOrEmpty(dataSourceName))
				dataSourceName = " " + dataSourceName;

			switch (error)
			{
				case GetDataSourceError.None:
					return null;
				case GetDataSourceError.NotFount:
					return "Источник данных" + dataSourceName + " не найден.";
				case GetDataSourceError.MultipleFound:
					// Unlike the not-found text, this message also includes the searched id,
					// because several sources share it.
					return $"Найдено несколько источников данных{dataSourceName} с идентифкатором {dataSourceId}.";
				default:
					throw new UnexpectedEnumValueException<GetDataSourceError>(error);
			}
        }

		private GetDataSource GetDataSource(Func<Core.Data.DataSource, bool> checkDataSource, Func<GetDataSourceError, string> getErrorMessage)
		{
			// The main source is tested first and without the Ready or ComplexId filters, so a
			// match here skips the alternatives entirely.
			if (checkDataSource(MainDataSource))
			{
				return new GetDataSource
				{
					Error = GetDataSourceError.None,
					DataSource = MainDataSource
				};
			}

			// An alternative qualifies only when it is Ready and has a ComplexId, even for an id
			// lookup. The predicate runs after these checks, and ToList materializes the matches
			// so they can be counted.
			var complexDataSources = AlternativeDataSources.Where(ds => ds.State == Core.Data.DataSourceState.Ready && ds.ComplexId.HasValue && checkDataSource(ds)).ToList();

			switch (complexDataSources.Count)
			{
				case 0:
					return new GetDataSource
					{
						Error = GetDataSourceError.NotFount,
						ErrorMessage = getErrorMessage(GetDataSourceError.NotFount)
					};
				case 1:
					return new GetDataSource
					{
						DataSource = complexDataSources[0],
						Error = GetDataSourceError.None,
						ErrorMessage = null
					};
			}

			// Two or more matches are reported as ambiguous with no DataSource set.
			return new GetDataSource
			{
				Error = GetDataSourceError.MultipleFound,
				ErrorMessage = getErrorMessage(GetDataSourceError.MultipleFound)
			};
		}
	}
}
