/*
 * Serves an authorized GET endpoint that returns one page of room records from the Fias database,
 * together with the total number of matches. The action first checks the API option flag. It then
 * builds a PostgreSQL query through PgQueryBuilder from the paging and filter values and runs it
 * through DataProvider. The reader callback takes the count from the leading result set and maps
 * each row of the next set into a RoomType. Both results are stored in locals the callback
 * captures, and the action returns them in a GetRoomsResponse.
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
    /// Контроллер поиска помещений по фильтрам
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetRoomsController : Controller
    {
        /// <summary>
        /// Метод поиска помещений по фильтрам с проверкой по регистрации КЛАДР/ФИАС
        /// </summary>
        [HttpGet]
        public GetRoomsResponse GetRooms(PagingInfoType paging, AddressObjectFiltersType filters)
        {
            //Инициализация
            List<RoomType> lstRoomType = new List<RoomType>();
            // The reader callback below sets this, so it has to be declared outside the callback.
            // It feeds both TotalRecords and the page count.
            int totalRecords = 0;

            try
            {
                //ПРОВЕРКА НА РЕГИСТРАЦИЮ ФИАС
                LogFiles.Logger.Info("GetRoomsController, начало выполнения");

                // When the API option is off, the action stops before building any query and
                // returns null instead of a response object.
                if (!ParametersConfig.OptionAPI)
                {
                    return null;
                }

                //СБОРКА SQL
                PgQueryBuilder pg = new PgQueryBuilder();

                pg.Limit = paging.Size;
                // Index is zero-based: Index 0 with Size 20 gives offset 0, and Index 2 with Size
                // 20 gives offset 40.
                pg.Offset = paging.Index * paging.Size;

                pg.Select.Add("r.roomid, r.roomguid, r.houseguid, r.flatnumber, r.flattype, f.name as fname, f.shortname as fshortname, r.roomnumber");
                pg.Select.Add("r.roomtypeid, rt.name as rtname, rt.shortname as rtshortname, r.cadnum, r.postalcode, r.updatedate");

                pg.From = "public.room r";
                // Left joins keep rooms whose flattype or roomtypeid has no match in the type
                // tables. For those rooms the fname/fshortname or rtname/rtshortname columns come
                // back null.
                pg.Join.Add("left join flattype f on r.flattype = f.fltypeid");
                pg.Join.Add("left join roomtype rt on r.roomtypeid = rt.rmtypeid");

                pg.Where.Add("nextid is null");

                // A filter left at Guid.Empty adds no condition. With no filter set, every row
                // passing the nextid check is counted and paged.
                if (filters.AoId != Guid.Empty)
                {
                    pg.Where.Add($"roomid = '{filters.AoId}'");
                }
                if (filters.AoGuid != Guid.Empty)
                {
                    pg.Where.Add($"roomguid = '{filters.AoGuid}'");
                }
                if (filters.ParentGuid != Guid.Empty)
                {
                    pg.Where.Add($"houseguid = '{filters.ParentGuid}'");
                }

                // Without an ORDER BY, PostgreSQL gives LIMIT/OFFSET pages no defined row order
                // between requests.
                pg.OrderBy = "flatnumber";

                // The reader below relies on this query returning the count as its first result
                // set and the page rows as its second.
                string query = pg.GetQueryWithCount();

                //ЗАПРОС В БД
                DataProvider.ExecuteReader(FiasType.Fias, query, reader =>
                {
                    reader.Read();
                    // The first result set holds a single row, which carries the total match count
                    // ignoring LIMIT/OFFSET.
                    totalRecords = reader.GetInt32Val("count");

                    // Moves to the page rows; without this step the loop would read the count set
                    // again.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        RoomType newRoomType = new RoomType()
                        {
                            AoId = reader.GetGuidVal("roomid"),
                            AoGuid = reader.GetGuidVal("roomguid"),
                            ParentGuid = reader.GetGuidVal("houseguid"),
                            FlatNumber = reader.GetStringVal("flatnumber"),
                            FlatType = ControllerHelper.GetDictionaryType(reader, "flattype", "fname", "fshortname"),
                            RoomNumber = reader.GetStringVal("roomnumber"),
                            RoomTp = ControllerHelper.GetDictionaryType(reader, "roomtypeid", "rtname", "rtshortname"),
                            CadNum = reader.GetStringVal("cadnum"),
                            PostalCode = reader.GetStringVal("postalcode"),
                            UpdateDate = reader.GetDateTimeVal("updatedate")
                        };

                        lstRoomType.Add(newRoomType);
                    }
                });

                LogFiles.Logger.Info("GetRoomsController, конец выполнения");
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                // Puts the message, the failing method name (null-safe via ?.) and the stack trace
                // into one log entry.
                sb.AppendLine(ex.Message).AppendLine(ex.TargetSite?.Name).AppendLine(ex.StackTrace);
                LogFiles.Logger.Error("GetRoomsController  " + sb);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }

            // TotalPages is derived from the full count and the page size, not from the number of
            // rows in this page.
            return new GetRoomsResponse
            {
                TotalRecords = totalRecords,
                TotalPages = ControllerHelper.CalcTotalPages(totalRecords, paging.Size),
                Rooms = lstRoomType,
                Version = "1.0.1" //Версия АПИ
            };
        }
    }
}
