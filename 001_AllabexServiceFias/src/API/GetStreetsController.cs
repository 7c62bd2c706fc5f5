/*
 * Serves an authorized GET endpoint that returns one page of rows from public.addrobj under a
 * fixed aolevel/actstatus condition, plus the total number of matches. After the API option check,
 * the action builds a PostgreSQL query through PgQueryBuilder from the paging values and optional
 * GUID filters. It runs the query through DataProvider. The reader callback reads the count from
 * the first result set and maps each row of the second set into an AddressObjectType. The
 * collected list and count are returned in a GetStreetsResponse.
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
    /// <summary>
    /// Контроллер поиска улиц по фильтрам
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetStreetsController : Controller
    {
        /// <summary>
        /// Метод поиска улиц по фильтрам с проверкой по регистрации КЛАДР/ФИАС
        /// </summary>
        [HttpGet]
        public GetStreetsResponse GetStreets(PagingInfoType paging, AddressObjectFiltersType filters)
        {
            //Инициализация
            List<AddressObjectType> lstAddrObjType = new List<AddressObjectType>();
            // The reader callback sets this, so it has to be declared outside the callback. It
            // feeds both TotalRecords and the TotalPages calculation.
            int totalRecords = 0;

            try
            {
                //ПРОВЕРКА НА РЕГИСТРАЦИЮ ФИАС
                LogFiles.Logger.Info("GetStreetsController, начало выполнения");

                // When the API option is off, the action returns null before any query is built.
                if (!ParametersConfig.OptionAPI)
                {
                    return null;
                }

                //СБОРКА SQL
                PgQueryBuilder pg = new PgQueryBuilder();

                pg.Limit = paging.Size;
                // Index is zero-based: Index 1 with Size 50 skips the first 50 rows.
                pg.Offset = paging.Index * paging.Size;

                pg.Select.Add("aoid, aoguid, parentguid, streetcode, code, formalname, offname, shortname, okato, oktmo, aolevel, postalcode, updatedate");

                pg.From = "public.addrobj";

                // Ordering by formalname gives LIMIT/OFFSET pages a defined order. Without it,
                // PostgreSQL could return rows in any order from one request to the next.
                pg.OrderBy = "formalname";

                // This fixed condition is added on every request, before any of the optional GUID
                // filters below.
                pg.Where.Add("aolevel = 7 and actstatus = 1");

                // A filter left at Guid.Empty adds no condition. With none set, the page covers
                // every row meeting the fixed condition.
                if (filters.AoId != Guid.Empty)
                {
                    pg.Where.Add($"aoid = '{filters.AoId}'");
                }
                if (filters.AoGuid != Guid.Empty)
                {
                    pg.Where.Add($"aoguid = '{filters.AoGuid}'");
                }
                if (filters.ParentGuid != Guid.Empty)
                {
                    pg.Where.Add($"parentguid = '{filters.ParentGuid}'");
                }

                // The reader below relies on this query returning the count as its first result
                // set and the page rows as its second.
                string query = pg.GetQueryWithCount();

                //ЗАПРОС В БД
                DataProvider.ExecuteReader(FiasType.Fias, query, reader =>
                {
                    reader.Read();
                    // The single row of the first result set carries the total number of matching
                    // rows, independent of LIMIT/OFFSET.
                    totalRecords = reader.GetInt32Val("count");

                    // Moves to the page rows; skipping this step would make the loop read the
                    // count set instead.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        //Сбор объекта
                        AddressObjectType addressObject = new AddressObjectType
                        {
                            AoId = reader.GetGuidVal("aoid"),
                            AoGuid = reader.GetGuidVal("aoguid"),
                            ParentGuid = reader.GetGuidVal("parentguid"),
                            ObjectCode = reader.GetStringVal("streetcode"),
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

                        lstAddrObjType.Add(addressObject);
                    }
                });

                LogFiles.Logger.Info("GetStreetsController, конец выполнения");
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                // Puts the message, the failing method name (null-safe via ?.) and the stack trace
                // into one log entry.
                sb.AppendLine(ex.Message).AppendLine(ex.TargetSite?.Name).AppendLine(ex.StackTrace);
                LogFiles.Logger.Error("GetStreetsController  " + sb);
                // A bare throw rethrows the original exception with its stack trace intact after
                // logging.
                throw;
            }

            return new GetStreetsResponse
            {
                TotalRecords = totalRecords,
                TotalPages = ControllerHelper.CalcTotalPages(totalRecords, paging.Size),
                Streets = lstAddrObjType,
                Version = "1.0.1" //Версия АПИ
            };
        }
    }
}
