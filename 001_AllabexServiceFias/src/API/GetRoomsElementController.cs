/*
 * Serves an authorized GET endpoint that finds at most one current room by flat number, room
 * number and parent house GUID. After the API option check, the action builds a single-row query
 * through PgQueryBuilder, with null-aware number conditions. It then reads that row through
 * DataProvider into a RoomType. The result is wrapped in a GetRoomsResponse whose list holds zero
 * or one room.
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
    /// Контроллер поиска помещения по номеру и гуиду родителя
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetRoomsElementController : Controller
    {
        /// <summary>
        /// Метод поиска помещения по номеру и GUID родителя с проверкой по регистрации КЛАДР/ФИАС
        /// </summary>
        [HttpGet]
        public GetRoomsResponse GetRoomsElement(RoomElementsFilters filters)
        {
            //Инициализация
            RoomType roomType = null;

            // On any exception the error is logged with its method name and stack trace and then
            // rethrown unchanged.
            try
            {
                //ПРОВЕРКА НА РЕГИСТРАЦИЮ ФИАС
                LogFiles.Logger.Info("GetRoomsElement, начало выполнения");

                // When the API option is off, the action returns null before any database access.
                if (!ParametersConfig.OptionAPI)
                {
                    return null;
                }

                //СБОРКА SQL
                PgQueryBuilder pg = new PgQueryBuilder();

                // Only the first matching row is read, so TotalRecords is at most 1 even when
                // several rooms match. No ORDER BY is set, so which row comes first is not
                // defined.
                pg.Limit = 1; 

                // All room columns are selected without joins. That is why only the flattype and
                // roomtypeid ids are passed to GetDictionaryType below, with no name columns.
                pg.Select.Add("*");

                pg.From = "public.room";

                pg.Where.Add("nextid is null");
                // Spaces are stripped and single quotes are doubled before the value goes into the
                // SQL literal, so "1 A" becomes flatnumber = '1A'. A null FlatNumber matches only
                // rooms whose flatnumber is null, not every room.
                pg.Where.Add(filters.FlatNumber != null ? "flatnumber = '" + filters.FlatNumber.Replace(" ", "").Replace("'", "''") + "'" : "flatnumber is null");
                // The room number follows the same rule: a null RoomNumber requires roomnumber to
                // be null.
                pg.Where.Add(filters.RoomNumber != null ? "roomnumber = '" + filters.RoomNumber.Replace(" ", "").Replace("'", "''") + "'" : "roomnumber is null");
                if (filters.ParentGuid != null)
                {
                    pg.Where.Add("houseguid = '" + filters.ParentGuid.ToString().Replace("'", "''") + "'");
                }
                
                //ЗАПРОС В БД
                DataProvider.ExecuteReader(FiasType.Fias, pg.Query, reader =>
                {
                    // Read returns false when nothing matches, which leaves roomType null and
                    // yields an empty list.
                    if (reader.Read())
                    {
                        roomType = new RoomType
                        {
                            AoId = reader.GetGuidVal("roomid"),
                            AoGuid = reader.GetGuidVal("roomguid"),
                            ParentGuid = reader.GetGuidVal("houseguid"),
                            FlatNumber = reader.GetStringVal("flatnumber"),
                            FlatType = ControllerHelper.GetDictionaryType(reader, "flattype"),
                            RoomNumber = reader.GetStringVal("roomnumber"),
                            RoomTp = ControllerHelper.GetDictionaryType(reader, "roomtypeid"),
                            CadNum = reader.GetStringVal("cadnum"),
                            PostalCode = reader.GetStringVal("postalcode"),
                            UpdateDate = reader.GetDateTimeVal("updatedate")
                        };
                    }
                });

                LogFiles.Logger.Info("GetRoomsElement, конец выполнения");
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(ex.Message).AppendLine(ex.TargetSite?.Name).AppendLine(ex.StackTrace);
                LogFiles.Logger.Error("GetRoomsElement  " + sb);
                throw;
            }

            // TotalPages is not set here. An empty list, rather than null, is returned when no
            // room is found.
            return new GetRoomsResponse
            {
                TotalRecords = roomType == null ? 0 : 1,
                Rooms = roomType == null ? new List<RoomType>() : new List<RoomType> { roomType },
                Version = "1.0.1" //Версия АПИ
            };
        }
    }
}
