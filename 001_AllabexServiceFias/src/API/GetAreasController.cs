/*
 * Serves a paged GET behind [Authorize] that lists addrobj rows with aolevel 3 and actstatus 1,
 * optionally narrowed by GUID filters. PgQueryBuilder assembles the SQL and
 * DataProvider.ExecuteReader runs it. The callback reads a total count from the first result set
 * and one AddressObjectType per row from the second. The captured count and list are then wrapped
 * into GetAreasResponse, with a page count from ControllerHelper.CalcTotalPages. When
 * ParametersConfig.OptionAPI is false, the action returns null before any query is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.ServiceFias.Common.Data;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using System.Text;

namespace Allabex.ServiceFias.API
{
    /// <summary>
    /// Контроллер для запроса на районы.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetAreasController : Controller
    {
        /// <summary>
        /// Получение базовой информации по классификатору адресообразующих элементов. 
        /// </summary>
        /// <param name="paging">Параметры вывода.</param>
        /// <param name="filters">Фильтры запроса.</param>
        /// <returns>Информация по классификатору адресообразующих элементов.</returns>
        [HttpGet]
        public GetAreasResponse GetAreas(
    PagingInfoType paging, AddressObjectFiltersType filters)
        {
            // Filled inside the reader callback. If the query fails, the error is logged and
            // rethrown, so no response is built below.
            List<AddressObjectType> lstAddrObjType = new List<AddressObjectType>();
            int totalRecords = 0;
            try
            {
                LogFiles.Logger.Info($"{nameof(GetAreasController)}, начало выполнения");
                // The switch is checked after the start message is logged, so a disabled API
                // leaves a start entry but no end entry in the log.
                if (ParametersConfig.OptionAPI == false)
                {
                    return null;
                }
                // Offset is Index times Size, so Index is zero-based: Index 2 with Size 20 skips
                // 40 rows and yields rows 41 to 60.
                PgQueryBuilder query = new PgQueryBuilder
                {
                    Limit = paging.Size,
                    Offset = paging.Index * paging.Size
                };
                // areacode is read back into ObjectCode, separately from code, which goes to Code.
                query.Select.Add("aoid, aoguid, parentguid, areacode, code, formalname, offname, shortname, okato, oktmo, aolevel, postalcode, updatedate");
                query.From = "public.addrobj";
                query.OrderBy = "formalname";
                query.Where.Add("aolevel = 3 and actstatus = 1");
                // Guid.Empty means an unset filter, so only supplied GUIDs add a condition next to
                // the fixed one above.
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
                // The callback expects two result sets from this command: first a row holding the
                // count column, then the page of data rows.
                string cmd = query.GetQueryWithCount();
                DataProvider.ExecuteReader(FiasType.Fias, cmd, reader =>
                {
                    reader.Read();
                    totalRecords = reader.GetInt32Val("count", 0);
                    // Switches from the count result to the data rows; without it the loop would
                    // still be on the count result set.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        AddressObjectType result = new AddressObjectType
                        {
                            AoId = reader.GetGuidVal("aoid"),
                            AoGuid = reader.GetGuidVal("aoguid"),
                            ParentGuid = reader.GetGuidVal("parentguid"),
                            ObjectCode = reader.GetStringVal("areacode"),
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
                LogFiles.Logger.Info($"{nameof(GetAreasController)}, конец выполнения");
            }
            catch (Exception exception)
            {
                // Exceptions are logged here and rethrown, so the caller gets an error status
                // instead of a normal response.
                StringBuilder sbErrorMessage = new StringBuilder();
                // When TargetSite is null, AppendLine(null) writes just a line break between the
                // message and the stack trace.
                sbErrorMessage.AppendLine(exception.Message).AppendLine(exception.TargetSite?.Name).AppendLine(exception.StackTrace);
                LogFiles.Logger.Error($"{nameof(GetAreasController)}  {sbErrorMessage}");
                throw;
            }

            // TotalRecords is the full match count while Areas holds only one page; TotalPages is
            // derived from that count and paging.Size.
            return new GetAreasResponse
            {
                TotalRecords = totalRecords,
                TotalPages = ControllerHelper.CalcTotalPages(totalRecords, paging.Size),
                Areas = lstAddrObjType,
                Version = "1.0.1"
            };
        }
    }
}
