/*
 * Serves a paged GET behind [Authorize] that lists house rows whose enddate is later than the
 * server's current date. The house table is left-joined to eststat and strstat for status names.
 * PgQueryBuilder assembles the SQL, and the DataProvider.ExecuteReader callback reads the total
 * count from the first result set. It then maps each row of the second into a HouseType, with both
 * statuses built through GetDictionaryType. The results are wrapped into GetHousesResponse with a
 * page count from ControllerHelper.CalcTotalPages. When ParametersConfig.OptionAPI is false, null
 * is returned before any query is built.
 */
using Allabex.ServiceFias.Common.Data;
using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Text;

namespace Allabex.ServiceFias.API
{
    [Authorize]
    [Route("api/[controller]")]
    public class GetHousesController : Controller
    {
        /// <summary>
        /// Получение базовой информации по классификатору адресообразующих элементов. 
        /// </summary>
        /// <param name="paging">Параметры вывода.</param>
        /// <param name="filters">Фильтры запроса.</param>
        /// <returns>Информация по классификатору адресообразующих элементов.</returns>
        [HttpGet]
        public GetHousesResponse GetHouses(
    PagingInfoType paging, AddressObjectFiltersType filters)
        {
            // Filled inside the reader callback. If the query fails, the error is logged and
            // rethrown.
            List<HouseType> lstHouseType = new List<HouseType>();
            int totalRecords = 0;
            try
            {
                LogFiles.Logger.Info($"{nameof(GetHousesController)}, начало выполнения");
                if (ParametersConfig.OptionAPI == false)
                {
                    return null;
                }
                // Offset is Index times Size, so Index 1 with Size 25 skips 25 rows.
                PgQueryBuilder query = new PgQueryBuilder
                {
                    Limit = paging.Size,
                    Offset = paging.Index * paging.Size,
                };
                query.Select.Add("h.houseid, h.houseguid, h.aoguid, h.okato, h.oktmo, h.housenum, buildnum, h.strucnum, h.cadnum, h.postalcode");
                // The aliases eststatusname, eststatusshort, strstatusname and strstatshort are
                // the names the callback passes to GetDictionaryType, so renaming one means
                // changing both places.
                query.Select.Add("h.divtype, h.updatedate, h.eststatus, h.strstatus, e.name as eststatusname, e.shortname as eststatusshort, s.name as strstatusname, s.shortname as strstatshort");
                query.From = "public.house h";
                // Left joins keep a house whose status code has no match in eststat or strstat;
                // the joined name columns are then null.
                query.Join.Add("left join eststat e on h.eststatus = e.eststatid");
                query.Join.Add("left join strstat s on h.strstatus = s.strstatid");
                query.OrderBy = "housenum";
                // DateTime.Now is local server time cut to yyyy-MM-dd. Because the comparison is
                // strictly greater, houses whose enddate is today are excluded, and the cutoff
                // moves at local midnight.
                query.Where.Add($"enddate > '{DateTime.Now:yyyy-MM-dd}'");
                // Filters map onto house columns: AoId to houseid, AoGuid to houseguid and
                // ParentGuid to aoguid; Guid.Empty adds nothing.
                if (filters.AoId != Guid.Empty)
                {
                    query.Where.Add($"houseid = '{filters.AoId}'");
                }
                if (filters.AoGuid != Guid.Empty)
                {
                    query.Where.Add($"houseguid = '{filters.AoGuid}'");
                }
                if (filters.ParentGuid != Guid.Empty)
                {
                    query.Where.Add($"aoguid = '{filters.ParentGuid}'");
                }
                // The callback expects the count row first and the page of house rows second.
                string cmd = query.GetQueryWithCount();
                DataProvider.ExecuteReader(FiasType.Fias, cmd, reader =>
                {
                    reader.Read();
                    totalRecords = reader.GetInt32Val("count", 0);
                    // Without moving to the next result set, the loop would still be reading the
                    // count result.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        HouseType result = new HouseType
                        {
                            AoId = reader.GetGuidVal("houseid"),
                            AoGuid = reader.GetGuidVal("houseguid"),
                            ParentGuid = reader.GetGuidVal("aoguid"),
                            OKATO = reader.GetStringVal("okato"),
                            OKTMO = reader.GetStringVal("oktmo"),
                            HouseNum = reader.GetStringVal("housenum"),
                            BuildNum = reader.GetStringVal("buildnum"),
                            StructNum = reader.GetStringVal("strucnum"),
                            EstStatus = reader.GetDictionaryType("eststatus", "eststatusname", "eststatusshort"),
                            StrStatus = reader.GetDictionaryType("strstatus", "strstatusname", "strstatshort"),
                            CadNum = reader.GetStringVal("cadnum"),
                            PostalCode = reader.GetStringVal("postalcode"),
                            DivType = reader.GetInt16Val("divtype"),
                            UpdateDate = reader.GetDateTimeVal("updatedate")
                        };

                        lstHouseType.Add(result);
                    }
                });
                LogFiles.Logger.Info($"{nameof(GetHousesController)}, конец выполнения");
            }
            catch (Exception exception)
            {
                // Exceptions are logged here and then rethrown, so the caller gets an error
                // response.
                StringBuilder sbErrorMessage = new StringBuilder();
                // AppendLine(null) leaves an empty line when TargetSite is null.
                sbErrorMessage.AppendLine(exception.Message).AppendLine(exception.TargetSite?.Name).AppendLine(exception.StackTrace);
                LogFiles.Logger.Error($"{nameof(GetHousesController)}  {sbErrorMessage}");
                throw;
            }

            // TotalRecords is the count of all matching houses, while Houses holds only the
            // requested page.
            return new GetHousesResponse
            {
                TotalRecords = totalRecords,
                TotalPages = ControllerHelper.CalcTotalPages(totalRecords, paging.Size),
                Houses = lstHouseType,
                Version = "1.0.1"
            };
        }
    }
}
