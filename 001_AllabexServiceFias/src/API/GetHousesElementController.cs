/*
 * Looks up a single house whose enddate is later than today, behind [Authorize], using house
 * number, building and structure numbers and a parent GUID. The inputs are lowercased and stripped
 * of some words. They are then compared with lower() on the columns against E'...' literals built
 * by ToLiteral. The query has no paging, count or ordering. Only the first returned row becomes a
 * HouseType, which the response wraps in a one-item list or leaves as an empty list. When
 * ParametersConfig.OptionAPI is false, null is returned.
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
    /// Контроллер для запроса на получения данных по конкретному дому.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetHousesElementController : Controller
    {
        /// <summary>
        /// Получение информации по дому. 
        /// </summary>
        [HttpGet]
        public GetHousesResponse GetHousesElement(HouseElementsFilters filters)
        {
            // Stays null when no row matches. The response then carries an empty list; a failed
            // query is logged and rethrown.
            HouseType houseType = null;
            try
            {
                LogFiles.Logger.Info($"{nameof(GetHousesElement)}, начало выполнения");
                if (ParametersConfig.OptionAPI == false)
                {
                    return null;
                }
                // No Limit, Offset or OrderBy is set, and query.Query is used rather than the
                // count variant, so the callback sees a single result set.
                PgQueryBuilder query = new PgQueryBuilder();
                // select * brings only raw status codes, without joined names, so
                // GetDictionaryType below gets just the code column.
                query.Select.Add("*");
                query.From = "public.house";
                query.Where.Add($"enddate > '{DateTime.Now:yyyy-MM-dd}'");


                // Example: "Корпус 2" lowercases to "корпус 2", loses "корпус" and trims to "2". A
                // null input becomes an empty string, so later calls and ToLiteral get a string.
                string buildNum = filters.BuildNum != null ? filters.BuildNum.ToLower()
                    .Replace("стр.", "")
                    .Replace("литер", "")
                    .Replace("корпус", "")
                    .Replace("строение", "")
                    .Trim() : string.Empty;
                // Example: "вл12" loses "вл" and becomes "12"; a null HouseNum becomes an empty
                // string.
                string houseNum = filters.HouseNum != null
                    ? filters.HouseNum.ToLower().Replace("овла", "").Replace("вл", "").Replace("овла", "").Trim()
                    : string.Empty;
                // When both numbers are supplied, the cleaned build number is matched against
                // strucnum or glued onto the house number, and filters.StrucNum is not used.
                if (filters.HouseNum != null && filters.BuildNum != null)
                {
                    // buildNum may be empty after stripping, for example when the input was only
                    // "корпус"; it is then glued with a slash.
                    string houseBuildNum = buildNum.Length > 0 && char.IsLetter(buildNum, 0)
                        ? $"{houseNum}{buildNum}"
                        : $"{houseNum}/{buildNum}";
                    // Example: HouseNum "12" with BuildNum "корпус 2" gives buildNum "2" and
                    // houseBuildNum "12/2". That matches housenum 12 with strucnum 2, or housenum
                    // 12/2. BuildNum "а" would instead give "12а".
                    query.Where.Add($"((lower(housenum) = {ToLiteral(houseNum)} and lower(strucnum) = {ToLiteral(buildNum)}) or lower(housenum) = {ToLiteral(houseBuildNum)})");
                    query.Where.Add("buildnum is null");
                }
                else
                {
                    // для поиска по старому варианту написания номера дома (выяснено из "ФИАС_Соотвествие_ВЛ1-4_2016_02_04.pdf")
                    var houseNumOld = houseNum.Replace("\"", "").Replace(" ", "");
                    // Example: houseNum "12-а" also matches a stored "12а".
                    var houseNumOld0 = houseNum.Replace("-", "").Trim();
                    // A missing HouseNum requires housenum to be null rather than leaving that
                    // column unfiltered.
                    string housenumHchet = filters.HouseNum != null ? $"(lower(housenum) = {ToLiteral(houseNum)} or lower(housenum) = {ToLiteral(houseNumOld)} or lower(housenum) = {ToLiteral(houseNumOld0)})" : "housenum is null";
                    query.Where.Add(housenumHchet);
                    // StrucNum and BuildNum are compared here in their raw lowercased form,
                    // without the word stripping above. A null value requires the column to be
                    // null.
                    query.Where.Add(filters.StrucNum != null ? "lower(strucnum) = " + ToLiteral(filters.StrucNum.ToLower()) : "strucnum is null");
                    query.Where.Add(filters.BuildNum != null ? "lower(buildnum) = " + ToLiteral(filters.BuildNum.ToLower()) : "buildnum is null");
                }
                if (filters.ParentGuid != null)
                {
                    query.Where.Add("aoguid = " + ToLiteral(filters.ParentGuid.ToString()));
                }
                DataProvider.ExecuteReader(FiasType.Fias, query.Query, reader =>
                {
                    // Only the first row is read. With several matches, which one comes first is
                    // up to the database, since no order is set.
                    if (reader.Read())
                    {
                        houseType = new HouseType
                        {
                            AoId = reader.GetGuidVal("houseid"),
                            AoGuid = reader.GetGuidVal("houseguid"),
                            ParentGuid = reader.GetGuidVal("aoguid"),
                            OKATO = reader.GetStringVal("okato"),
                            OKTMO = reader.GetStringVal("oktmo"),
                            HouseNum = reader.GetStringVal("housenum"),
                            BuildNum = reader.GetStringVal("buildnum"),
                            StructNum = reader.GetStringVal("strucnum"),
                            EstStatus = reader.GetDictionaryType("eststatus"),
                            StrStatus = reader.GetDictionaryType("strstatus"),
                            CadNum = reader.GetStringVal("cadnum"),
                            PostalCode = reader.GetStringVal("postalcode"),
                            DivType = reader.GetInt16Val("divtype"),
                            UpdateDate = reader.GetDateTimeVal("updatedate")
                        };
                    }
                });
                LogFiles.Logger.Info($"{nameof(GetHousesElement)}, конец выполнения");
            }
            catch (Exception exception)
            {
                StringBuilder sbErrorMessage = new StringBuilder();
                sbErrorMessage.AppendLine(exception.Message).AppendLine(exception.TargetSite?.Name).AppendLine(exception.StackTrace);
                LogFiles.Logger.Error($"{nameof(GetHousesElement)}  {sbErrorMessage}");
                throw;
            }

            // TotalRecords is 0 and the list is empty when houseType is null.
            return new GetHousesResponse
            {
                TotalRecords = houseType != null ? 1 : 0,
                Houses = houseType != null ? new List<HouseType> { houseType } : new List<HouseType>(),
                Version = "1.0.1"
            };
        }

        private static string ToLiteral(string value)
        {
            // Builds a PostgreSQL escape-string literal by doubling backslashes and single quotes,
            // so the value a'b\c becomes E'a''b\\c'. Every call in this class passes a non-null
            // string.
            return "E'" + value.Replace("\\", "\\\\").Replace("'", "''") + "'";
        }
    }
}
