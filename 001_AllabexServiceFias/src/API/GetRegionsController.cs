/*
 * Serves a GET behind [Authorize] that lists all addrobj rows with aolevel 1 and actstatus 1,
 * ordered by formalname and optionally narrowed by GUID filters. Unlike the paged listings, it
 * sets no Limit, Offset or count. query.Query yields a single result set, which the
 * DataProvider.ExecuteReader callback maps row by row into AddressObjectType. The list goes into
 * GetRegionsResponse without TotalRecords or TotalPages. When ParametersConfig.OptionAPI is false,
 * the action returns null before any query is built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.ServiceFias.Common.Data;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;

namespace Allabex.ServiceFias.API
{
    /// <summary>
    /// Контроллер для запроса на регионы.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetRegionsController : Controller
    {
        /// <summary>
        /// Получение базовой информации по классификатору адресообразующих элементов. 
        /// </summary>
        /// <param name="filters">Фильтры запроса.</param>
        /// <returns>Информация по классификатору адресообразующих элементов.</returns>
        [HttpGet]
        public GetRegionsResponse GetRegions(AddressObjectFiltersType filters)
        {
            // Filled inside the reader callback. If the query fails, the error is logged and
            // rethrown.
            List<AddressObjectType> result = new List<AddressObjectType>();
            try
            {
                LogFiles.Logger.Info($"{nameof(GetRegionsController)}, начало выполнения");
                // Checked after the start message is logged, so a disabled API leaves a start
                // entry but no end entry.
                if (ParametersConfig.OptionAPI == false)
                {
                    return null;
                }
                // Built without Limit or Offset, so all matching rows come back in one response.
                PgQueryBuilder query = new PgQueryBuilder();
                // regioncode is mapped into ObjectCode, while code goes to Code.
                query.Select.Add("aoid, aoguid, parentguid, regioncode, code, formalname, offname, shortname, okato, oktmo, aolevel, postalcode, updatedate");
                query.From = "public.addrobj";
                query.OrderBy = "formalname";
                query.Where.Add("aolevel = 1 and actstatus = 1");
                // Only GUIDs that differ from Guid.Empty add a condition; with no filters, only
                // the fixed condition applies.
                if (filters.AoId != Guid.Empty)
                {
                    query.Where.Add($"aoid = '{filters.AoId}'");
                }
                if (filters.AoGuid != Guid.Empty)
                {
                    query.Where.Add($"aoguid = '{filters.AoGuid}'");
                }
                if (filters.ParentGuid != Guid.Empty)
                {
                    query.Where.Add($"parentguid = '{filters.ParentGuid}'");
                }
                // Uses query.Query rather than GetQueryWithCount, so the callback starts on the
                // data rows and needs no NextResult.
                DataProvider.ExecuteReader(FiasType.Fias, query.Query, reader =>
                {
                    // When nothing matches, the loop never runs and Regions is returned as an
                    // empty list.
                    while (reader.Read())
                    {
                        AddressObjectType track = new AddressObjectType
                        {
                            AoId = reader.GetGuidVal("aoid"),
                            AoGuid = reader.GetGuidVal("aoguid"),
                            ParentGuid = reader.GetGuidVal("parentguid"),
                            ObjectCode = reader.GetStringVal("regioncode"),
                            Code = reader.GetStringVal("code"),
                            FormalName = reader.GetStringVal("formalname"),
                            OffName = reader.GetStringVal("offname"),
                            ShortName = reader.GetStringVal("shortname"),
                            OKATO = reader.GetStringVal("okato"),
                            OKTMO = reader.GetStringVal("oktmo"),
                            AoLevel = reader.GetInt16Val("aolevel"),
                            PostalCode = reader.GetStringVal("postalcode"),
                            UpdateDate = reader.GetDateTimeVal("updatedate")
                        };
                        result.Add(track);
                    }
                });
                LogFiles.Logger.Info($"{nameof(GetRegionsController)}, конец выполнения");
            }
            catch (Exception exception)
            {
                // Exceptions are logged here and then rethrown to the caller.
                StringBuilder sbErrorMessage = new StringBuilder();
                // AppendLine(null) writes just a line break when TargetSite is null.
                sbErrorMessage.AppendLine(exception.Message).AppendLine(exception.TargetSite?.Name).AppendLine(exception.StackTrace);
                LogFiles.Logger.Error($"{nameof(GetRegionsController)}  {sbErrorMessage}");
                throw;
            }
            // No TotalRecords or TotalPages are set, since no count was queried.
            return new GetRegionsResponse
            {
                Regions = result,
                Version = "1.0.1"
            };
        }
    }
}
