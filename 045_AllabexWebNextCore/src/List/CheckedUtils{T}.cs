/*
 * Works out which list rows are checked and turns them into pairs of object value and check-field
 * value, then stores those pairs on several kinds of identifier. The SetCheckedIdentifier
 * overloads fill in a missing object code and call GetCheckedTuple, which unwraps the DTO from
 * GetChecked. GetChecked resolves the check-field code, loads the checked records for the cache
 * list, and passes them to OutcomeToValues to build the pairs. The same CheckedOptions instance is
 * changed along the way (ObjCode, clCode, useDocObject), so a caller that passes one in sees those
 * changes afterwards.
 */
using System;
using Allabex.Meta.DomainObjects.Adapters;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allabex.Core.Data.DataSchema;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using System.Data;
using Allabex.WebNext.Core.Models.List;
using Allabex.Meta.DomainObjects;
using System.Threading;

namespace Allabex.WebNext.Core.List
{
	public static class CheckedUtils<T> where T : DocumentListAdapter
	{
		public static async Task SetCheckedIdentifier(ListProvider<T> listProvider, ServiceModuleIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
		{
			// A lookup happens only when the identifier has neither links nor values, so a
			// selection that is already set is kept.
			if ((identifier.Links == null || identifier.Links.Count == 0)
				&& (identifier.Values == null || identifier.Values.Count == 0))
			{
				if (addParams == null)
				{
					addParams = new CheckedOptions();
				}
				if (string.IsNullOrEmpty(addParams.ObjCode)) 
				{
					addParams.ObjCode = identifier.ObjectCode;
				}

				(identifier.Links, identifier.Values) = await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
			}
			
			// This runs whether or not a lookup happened: values without TableLinks always drop
			// the links list.
			if (identifier.Values != null && identifier.Values.Count > 0 && string.IsNullOrEmpty(identifier.TableLinks))
			{
				identifier.Links = null;
			}
		}

		public static async Task SetCheckedIdentifier(ListProvider<T> listProvider, DocumentEditIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
		{
			if ((identifier.Links == null || identifier.Links.Count == 0) 
				&& (identifier.Values == null || identifier.Values.Count == 0))
			{
				if (addParams == null)
				{
					addParams = new CheckedOptions();
				}
				if (string.IsNullOrEmpty(addParams.ObjCode))
				{
					addParams.ObjCode = identifier.FilterData.DocCode;
				}

				(identifier.Links, identifier.Values) = await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
			}
		}

		/// <summary>
		/// Unlike the other overloads, this one always replaces Links and Values, even when they
		/// are already filled.
		/// </summary>
		public static async Task SetCheckedIdentifier(ListProvider<T> listProvider, DocumentListIdentifier identifier, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
		{
			if (addParams == null)
			{
				addParams = new CheckedOptions();
			}
			if (string.IsNullOrEmpty(addParams.ObjCode))
			{
				addParams.ObjCode = identifier.ObjectCode;
			}

			(identifier.Links, identifier.Values) = await GetCheckedTuple(listProvider, cacheList, addParams, cancellationToken);
		}
		
		public static async Task<Tuple<List<string>, List<string[]>>> GetCheckedTuple(ListProvider<T> listProvider, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
		{
			var d = await GetChecked(listProvider, cacheList, addParams, cancellationToken);
			return new Tuple<List<string>, List<string[]>>(d.Links, d.Values);
		}

		public static async Task<ListCheckedDto> GetChecked(ListProvider<T> listProvider, string cacheList, CheckedOptions addParams, CancellationToken cancellationToken = default)
		{
			// With no cache list, or with useDocLink and an explicit Link, no query runs and the
			// result is one pair with a null object and that Link.
			if (string.IsNullOrEmpty(cacheList) || (addParams.useDocLink && addParams.Link != null))
			{
				return new ListCheckedDto(null, [[null, addParams.Link]], [addParams.Link]);
			}

			if (string.IsNullOrEmpty(addParams.clCode))
			{
				var settingsOutcome = await listProvider.GetSettingsAsync(addParams.ObjCode, cancellationToken);

				addParams.clCode = settingsOutcome.CloseCode; // Код поля для чека
			}
			// Falls back to the "link" column when neither the options nor the list settings give
			// a code.
			if (string.IsNullOrEmpty(addParams.clCode))
			{
				addParams.clCode = "link"; // Выбор по умолчанию
			}


			var documentOutcome = await listProvider.GetCheckRecords(cacheList, cancellationToken);

			// A non-negative recId with no checked rows loads that single record instead, so one
			// record can act as the selection.
			if (addParams.recId >= 0 && documentOutcome.Data.Tables[0].Rows.Count == 0)
			{
				documentOutcome = await listProvider.GetData([addParams.recId], CancellationToken.None);
			}

			var links = OutcomeToValues(documentOutcome, addParams, await listProvider.GetObjectLink(cacheList), cancellationToken);	
			// Takes the second element of each pair, the check-field value, as the checked list.
			var checkList = links.Select(t => t[1]).ToList();
			
			return new ListCheckedDto(documentOutcome, links, checkList){ CloseCode = addParams.clCode };
		}

		public static List<string[]> OutcomeToValues(SchemableRelationalOutcome outcome, CheckedOptions addParams, int? objectLink, CancellationToken cancellationToken)
		{
			DataTable objectTable = outcome.Data.Tables[0];

			string objectField = addParams.objField ?? "object";
			string objectValue = null;
			var objCode = addParams.ObjCode; // если код объекта не указан, то не добавляем поле с ObjectCode
			// Если в таблице есть "sys_object", а поля objectField нет - используем sys_object
			if (!addParams.useDocObject.IsOn() && 
				objectTable.Columns.Contains("sys_object") && 
				!objectTable.Columns.Contains(objectField))
			{
				objectField = "sys_object";
			}

			// When the table has no object column but an object code is set, or useDocObject is
			// already on, every row gets one shared value: objectLink from the options, or else
			// the provider's object link. Setting useDocObject here stays on the options object.
			if (!objectTable.Columns.Contains(objectField) && !string.IsNullOrEmpty(objCode)
				|| addParams.useDocObject.IsOn())
			{
				objectValue = addParams.objectLink ?? (objectLink != null ? objectLink.ToString() : null);
				addParams.useDocObject = true;
			}

			// With clCode "link", a row with object 12 and link 34 yields ["12", "34"].
			return objectTable.Rows.Cast<DataRow>()
				.Select(row => new string[] { addParams.useDocObject.IsOn() ? objectValue : row[objectField].ToString(), row[addParams.clCode].ToString() })
				.ToList();
		}
	}
}
