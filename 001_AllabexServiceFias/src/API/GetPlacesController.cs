/*
 * Serves a paged GET behind [Authorize] that lists addrobj rows with aolevel 6 and actstatus 1,
 * optionally narrowed by GUID filters. PgQueryBuilder assembles the SQL and
 * DataProvider.ExecuteReader runs it. The callback reads the total count from the first result set
 * and maps each row of the second into an AddressObjectType. The captured count and list are
 * wrapped into GetPlacesResponse, with a page count from ControllerHelper.CalcTotalPages. When
 * ParametersConfig.OptionAPI is false, the action returns null before any query is built.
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
    /// Контроллер для запроса на муниципальные образования.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetPlacesController : Controller
    {
        /// <summary>
        /// Получение базовой информации по классификатору адресообразующих элементов. 
        /// </summary>
        /// <param name="paging">Параметры вывода.</param>
        /// <param name="filters">Фильтры запроса.</param>
        /// <returns>Информация по классификатору адресообразующих элементов.</returns>
        [HttpGet]
        public GetPlacesResponse GetPlaces(
    PagingInfoType paging, AddressObjectFiltersType filters)
        {
            // Filled inside the reader callback. If the query fails, the error is logged and
            // rethrown, so no response is built below.
            List<AddressObjectType> lstAddrObjType = new List<AddressObjectType>();
            int totalRecords = 0;
            try
            {
                LogFiles.Logger.Info($"{nameof(GetPlacesController)}, начало выполнения");
                // Checked after the start message is logged, so a disabled API leaves a start
                // entry with no matching end entry.
                if (ParametersConfig.OptionAPI == false)
                {
                    return null;
                }
                // Offset is Index times Size: Index 4 with Size 15 skips 60 rows, and Index 0
                // starts at the first row.
                PgQueryBuilder query = new PgQueryBuilder
                {
                    Limit = paging.Size,
                    Offset = paging.Index * paging.Size
                };
                // placecode is mapped into ObjectCode, separately from code, which goes to Code.
                query.Select.Add("aoid, aoguid, parentguid, placecode, code, formalname, offname, shortname, okato, oktmo, aolevel, postalcode, updatedate");
                query.From = "public.addrobj";
                query.OrderBy = "formalname";
                query.Where.Add("aolevel = 6 and actstatus = 1");
                // A GUID equal to Guid.Empty counts as not supplied and adds no condition.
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
                // The callback relies on this command returning the count row first and the data
                // page second.
                string cmd = query.GetQueryWithCount();
                DataProvider.ExecuteReader(FiasType.Fias, cmd, reader =>
                {
                    reader.Read();
                    totalRecords = reader.GetInt32Val("count", 0);
                    // Moves past the count result so the loop reads the data rows.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        AddressObjectType result = new AddressObjectType
                        {
                            AoId = reader.GetGuidVal("aoid"),
                            AoGuid = reader.GetGuidVal("aoguid"),
                            ParentGuid = reader.GetGuidVal("parentguid"),
                            ObjectCode = reader.GetStringVal("placecode"),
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
                        lstAddrObjType.Add(result);
                    }
                });
                LogFiles.Logger.Info($"{nameof(GetPlacesController)}, конец выполнения");
            }
            catch (Exception exception)
            {
                // Exceptions are logged here and rethrown, so the caller gets an error status.
                StringBuilder sbErrorMessage = new StringBuilder();
                // When TargetSite is null, AppendLine(null) writes only a line break.
                sbErrorMessage.AppendLine(exception.Message).AppendLine(exception.TargetSite?.Name).AppendLine(exception.StackTrace);
                LogFiles.Logger.Error($"{nameof(GetPlacesController)}  {sbErrorMessage}");
                throw;
            }
            // TotalRecords counts every match across pages, and Places holds only the requested
            // page.
            return new GetPlacesResponse
            {
                TotalRecords = totalRecords,
                TotalPages = ControllerHelper.CalcTotalPages(totalRecords, paging.Size),
                Places = lstAddrObjType,
                Version = "1.0.1"
            };
        }
    }
}
