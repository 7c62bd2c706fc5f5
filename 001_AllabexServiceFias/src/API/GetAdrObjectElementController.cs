/*
 * Looks up a single level of the address register over HTTP and returns one page of results. The
 * request picks one of two data sets: GAR when useGar is 1, otherwise the older FIAS tables. It
 * also picks a branch by level: "10" for houses, "11" for rooms, anything else for address
 * objects. Each branch builds a PostgreSQL query with PgQueryBuilder and tries filters in a fixed
 * order: OKATO, then KLADR, then name, then no extra filter. It stops at the first step that
 * returns rows. The two result tables are then mapped into typed DTOs wrapped in a ResultObject
 * that also carries total record and page counts.
 */
using Allabex.ServiceFias.Common.Data;
using Allabex.ServiceFias.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.ServiceFias.API
{
    /// <summary>
    /// Контроллер для запроса данных об объекте адресации
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class GetAdrObjectElementController : Controller
    {
        /// <summary>
        /// Поиск объекта адресации
        /// </summary>
        [HttpGet]
        public object GetAdrObjectElement(AdrObjectElementsFilters filters, PagingInfoType paging, int divType, int useGar, int allRecord, int strong, int isActual = 1)
        {
            // Stays null only if a branch returns null; the disabled-API case below returns null
            // directly.
            object result = null;

            try
            {
                LogFiles.Logger.Info("GetAdrObjectElement, начало выполнения");

                // When the API option is switched off, the request gets a null body and no
                // database connection is opened.
                if (!ParametersConfig.OptionAPI) { return null; }

                // Any useGar value other than 1, including 0 or negative values, falls back to the
                // FIAS data set.
                var fiasType = useGar == 1 ? FiasType.Gar : FiasType.Fias;

                // The client is disposed when the branch returns, so every query for this request
                // must run inside this block.
                using (var dbClient = DataProvider.GetDbClient(fiasType))
                {
                    // Level is compared as a string, so "10" selects houses while "010" or a null
                    // level falls through to the address-object branch.
                    if (filters.Level == "10")
                    {
                        result = GetHouse(dbClient, filters, paging, divType, useGar, allRecord, isActual, strong);
                    }
                    else if (filters.Level == "11")
                    {
                        result = GetRoom(dbClient, filters, paging, divType, useGar,
                            allRecord, isActual, strong);
                    }
                    else
                    {
                        // Every level other than "10" and "11", including a missing one, is served
                        // from the address-object tables; there the level value also becomes a
                        // filter when it is not null.
                        result = GetAddrObj(dbClient, filters, paging, divType, useGar, allRecord, isActual, strong);
                    }
                }

                LogFiles.Logger.Info("GetAdrObjectElement, конец выполнения");
            }
            catch (Exception ex)
            {
                // Gathers the exception details together with every search and paging input into
                // one log entry, so a failing request can be replayed from the log alone.
                var sb = new StringBuilder();
                sb.AppendLine(ex.Message).AppendLine(ex.TargetSite?.Name).AppendLine(ex.StackTrace);
                sb.AppendLine("Входные параметры поиска: ").AppendFormat("\t okato: {0}", filters.Okato).AppendFormat("\t kladr: {0}", filters.Kladr)
                    .AppendFormat("\t name: {0}", filters.Name).AppendFormat("\t type: {0}", filters.Type).AppendFormat("\t parentguid: {0}", filters.ParentGuid)
                    .AppendFormat("\t level: {0}", filters.Level).AppendFormat("\t divtype: {0}", divType).AppendFormat("\t index: {0}", paging.Index)
                    .AppendFormat("\t size: {0}", paging.Size).AppendFormat("\t useGar: {0}", useGar).AppendFormat("\t allRecord: {0}", allRecord).AppendFormat("\t isActual: {0}", isActual);


                LogFiles.Logger.Error($"GetAdrObjectElement  {sb?.ToString()}");
                // A bare rethrow keeps the original stack trace for the caller after the entry is
                // logged.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input gives null, which string interpolation renders as
        /// nothing.
        /// </summary>
        private static string EscapeSql(object value) => value?.ToString().Replace("'", "''");

        /// <summary>
        /// Builds and runs the room (apartment) query and maps the rows into RoomType objects. GAR
        /// reads apartaments under a house through the chosen hierarchy table; FIAS reads the room
        /// table directly.
        /// </summary>
        private object GetRoom(DbClient dbClient, AdrObjectElementsFilters filters, PagingInfoType paging, int divType, int useGar, int allRecord, int isActual, int strong)
        {
            var aList = new List<RoomType>();
            var ds = new DataSet();
            long count1 = 0;

            var query = new PgQueryBuilder();

            // allRecord 1 returns the requested page; for example Index 2 and Size 20 give Offset
            // 40. Any other value limits the result to one row, but TotalRecords still reports the
            // full match count.
            if (allRecord == 1)
            {
                query.Limit = paging.Size;
                query.Offset = paging.Index * paging.Size;
            }

            else
                query.Limit = 1;

            // Both branches select the same column aliases (objectid, aoid, flatnumber, roomnumber
            // and so on), so one mapping loop below serves both data sets.
            if (useGar == 1)
            {
                query.Select.Add("a.objectid, null as aoid, a.objectguid as aoguid, h.objectguid as parentguid");
                query.Select.Add("a.number as flatnumber, a.aparttype as flattype, at.name as fltName, at.shortname as fltShortName");
                query.Select.Add("null as aoid, null as roomnumber, null as roomtypeid, null as rtName, null as rtShortName, a.updatedate");
                // Parameter values come from correlated subqueries ordered by updatedate ascending
                // with limit 1, so the earliest-updated value of that type is returned for each
                // apartment.
                query.Select.Add("(select value from apartaments_params where objectid = a.objectid and typeid = 8 order by updatedate limit 1) as cadnum");
                query.Select.Add("(select value from apartaments_params where objectid = a.objectid and typeid = 5 order by updatedate limit 1) as postalcode");

                query.From = "apartaments a";

                // divType 0 uses the administrative hierarchy and any other value uses the
                // municipal one; the alias hr is the same either way.
                var tableName = divType == 0 ? "adm_hierarchy" : "mun_hierarchy";
                query.Join.Add($"left join {tableName} hr on a.objectid = hr.objectid");
                query.Join.Add("left join houses h on h.objectid = hr.parentobjid");
                // The apartment type is cast to integer to match the numeric id of the type table.
                query.Join.Add("left join apartament_types at on a.aparttype::integer = at.id");

                // These conditions are always present, so only apartments with an active hierarchy
                // link to an actual house are returned.
                query.Where.Add("hr.isactive = 1 and h.isactual = 1");

                if (isActual == 1)
                    query.Where.Add("a.isactual = 1");

                if (filters.ParentGuid != null)
                    query.Where.Add($"h.objectguid = '{EscapeSql(filters.ParentGuid)}'");

                // First step of the cascade: match OKATO through the apartment parameter table
                // (type 6).
                if (filters.Okato != null)
                {
                    query.Join.Add("left join apartaments_params ap on ap.objectid = a.objectid ");
                    query.Where.Add($"ap.typeid = 6 and ap.value = '{EscapeSql(filters.Okato)}'");

                    // count1 is the number of rows on the returned page, read from the second
                    // result table. It only decides whether a later step is needed.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    // Remove matches by exact string, so the text must equal what was added,
                    // trailing space included. Otherwise the join and filter would leak into the
                    // KLADR or name query.
                    query.Join.Remove("left join apartaments_params ap on ap.objectid = a.objectid ");
                    query.Where.Remove($"ap.typeid = 6 and ap.value = '{EscapeSql(filters.Okato)}'");
                }

                // Runs only when the OKATO step was skipped or found nothing, matching KLADR as
                // parameter type 10.
                if (count1 == 0 && filters.Kladr != null)
                {
                    query.Join.Add("left join apartaments_params ap on ap.objectid = a.objectid");
                    query.Where.Add($"ap.typeid = 10 and ap.value = '{EscapeSql(filters.Kladr)}' ");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    query.Join.Remove("left join apartaments_params ap on ap.objectid = a.objectid");
                    query.Where.Remove($"ap.typeid = 10 and ap.value = '{EscapeSql(filters.Kladr)}' ");
                }

                // The name step filters on the apartment number; when OKATO or KLADR already found
                // rows, both this step and the fallback below are skipped and ds keeps that
                // earlier result.
                if (count1 == 0 && filters.Name != null)
                {
                    var name = EscapeSql(filters.Name.ToLower());
                    // strong 0 gives a case-insensitive substring match, so "5" also finds "15"
                    // and "50"; any other value requires the whole lowered number to be equal.
                    query.Where.Add(strong == 0 ? $" lower(a.number) like '%{name}%'" : $" lower(a.number) = '{name}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    // When no step returned rows, the base query runs without OKATO, KLADR or name
                    // filters. Because of this, every path executes at least one query before the
                    // tables are read below.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
            }
            else
            {
                // FIAS rooms have no objectid, so it is selected as null and ObjectId stays unset
                // for these rows.
                query.Select.Add("null as objectid, r.roomid as aoid, r.roomguid as aoguid, r.houseguid as parentguid");
                query.Select.Add("r.flatnumber, r.flattype, ft.name as fltName, ft.shortname as fltShortName");
                query.Select.Add("r.roomnumber, r.roomtypeid, rt.name as rtName, rt.shortname as rtShortName, r.cadnum, r.postalcode, r.updatedate");

                query.From = "room r";
                query.Join.Add("left join flattype ft on r.flattype = ft.fltypeid");
                query.Join.Add("left join roomtype rt on r.roomtypeid = rt.rmtypeid");

                // A room is treated as current when no newer version points onward from it,
                // meaning nextid is null.
                if (isActual == 1)
                    query.Where.Add("r.nextid is null");

                if (filters.ParentGuid != null)
                    query.Where.Add($"r.houseguid = '{EscapeSql(filters.ParentGuid)}'");

                // FIAS rooms have no OKATO or KLADR step; the name is matched against the flat
                // number.
                if (filters.Name != null)
                {
                    var name = EscapeSql(filters.Name.ToLower());
                    query.Where.Add(strong == 0 ? $"lower(r.flatnumber) like '%{name}%'" : $"lower(r.flatnumber) = '{name}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    // count1 is still 0 here because no query has run yet, so this branch always
                    // runs when Name is null.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
            }

            // Total matches come from the first result table's count column, not from count1, so
            // TotalRecords can exceed the rows on the page.
            var count = Convert.ToInt64(ds.Tables[0].Rows[0]["count"]);

            // With no rows on the page, the result still carries the total count but an empty
            // object list.
            if (count1 > 0)
            {
                // Each column is copied only when it is not DBNull, so absent values leave the DTO
                // property at its default.
                foreach (DataRow row in ds.Tables[1].Rows.Cast<DataRow>())
                {
                    var ao = new RoomType();

                    // Only GAR rows fill objectid; FIAS rows select it as null.
                    if (row["objectid"] != DBNull.Value)
                        ao.ObjectId = Convert.ToInt64(row["objectid"]);

                    // Guid.Parse throws on text that is not a GUID; such an exception reaches the
                    // outer catch, where it is logged and rethrown.
                    if (row["aoid"] != DBNull.Value)
                        ao.AoId = Guid.Parse(row["aoid"].ToString());

                    if (row["aoguid"] != DBNull.Value)
                        ao.AoGuid = Guid.Parse(row["aoguid"].ToString());

                    if (row["parentguid"] != DBNull.Value)
                        ao.ParentGuid = Guid.Parse(row["parentguid"].ToString());

                    if (row["flatnumber"] != DBNull.Value) ao.FlatNumber = row["flatnumber"].ToString();
                    if (row["roomnumber"] != DBNull.Value) ao.RoomNumber = row["roomnumber"].ToString();

                    // Each call passes the id, full-name and short-name columns of the joined type
                    // table, so flat type and room type are mapped the same way.
                    ao.FlatType = ControllerHelper.GetDictionaryType(row, "flattype", "fltName", "fltShortName");
                    ao.RoomTp = ControllerHelper.GetDictionaryType(row, "roomtypeid", "rtName", "rtShortName");

                    if (row["cadnum"] != DBNull.Value) ao.CadNum = row["cadnum"].ToString();
                    if (row["postalcode"] != DBNull.Value) ao.PostalCode = row["postalcode"].ToString();

                    if (row["updatedate"] != DBNull.Value)
                        ao.UpdateDate = Convert.ToDateTime(row["updatedate"]);

                    aList.Add(ao);
                }
            }

            // Page count is derived from the total and the requested page size, even when
            // allRecord limited the query to one row.
            var result = new ResultObject<RoomType>
            {
                TotalPages = ControllerHelper.CalcTotalPages(count, paging.Size),
                TotalRecords = count,
                Objects = aList,
                Version = "1.0.1",
            };

            return result;
        }

        /// <summary>
        /// Builds and runs the house query and returns one of two result types: GarHouseType for
        /// GAR or HouseType for FIAS. Each branch therefore maps and returns its own result.
        /// </summary>
        private object GetHouse(DbClient dbClient, AdrObjectElementsFilters filters, PagingInfoType paging, int divType, int useGar, int allRecord, int isActual, int strong)
        {
            var ds = new DataSet();
            long count1 = 0;

            var query = new PgQueryBuilder();

            if (allRecord == 1)
            {
                query.Limit = paging.Size;
                query.Offset = paging.Index * paging.Size;
            }
            else
                query.Limit = 1;

            if (useGar == 1)
            {
                // GAR houses carry a main house number plus two additional numbers, each with its
                // own type looked up in the joins below.
                query.Select.Add("h.objectid, h.objectguid, h.updatedate, ao.objectguid as parentguid, h.housenum, h.addnum1, h.addnum2");
                query.Select.Add("ht.id as typeId, ht.name as typeName, ht.shortname as typeShortName");
                query.Select.Add("ht1.id as type1Id, ht1.name as type1Name, ht1.shortname as type1ShortName");
                query.Select.Add("ht2.id as type2Id, ht2.name as type2Name, ht2.shortname as type2ShortName");
                // OKATO, OKTMO, cadastral number and postal code each come from houses_params by
                // type id, taking the earliest-updated value.
                query.Select.Add("(select value from houses_params where objectid = h.objectid and typeid = 6 order by updatedate limit 1) as okato");
                query.Select.Add("(select value from houses_params where objectid = h.objectid and typeid = 7 order by updatedate limit 1) as oktmo");
                query.Select.Add("(select value from houses_params where objectid = h.objectid and typeid = 8 order by updatedate limit 1) as cadnum");
                query.Select.Add("(select value from houses_params where objectid = h.objectid and typeid = 5 order by updatedate limit 1) as postalcode");

                // The parent address object must be actual and the hierarchy link active
                // regardless of isActual; isActual only adds the house's own check.
                query.Where.Add("ao.isactual = 1");
                query.Where.Add("hr.isactive = 1");

                if (isActual == 1)
                    query.Where.Add("h.isactual = 1");

                query.From = "houses h";


                // divType 0 selects the administrative hierarchy and any other value the municipal
                // one; the parent is then taken from hr.parentobjid.
                var tableName = divType == 0 ? "adm_hierarchy" : "mun_hierarchy";

                query.Join.Add($"left join {tableName} hr on h.objectid = hr.objectid");
                query.Join.Add("left join addr_obj ao on ao.objectid = hr.parentobjid");
                query.Join.Add("left join house_types ht on ht.id = h.housetype");
                query.Join.Add("left join add_house_types ht1 on ht1.id = h.addtype1");
                query.Join.Add("left join add_house_types ht2 on ht2.id = h.addtype2");

                if (filters.ParentGuid != null)
                    query.Where.Add($"ao.objectguid = '{EscapeSql(filters.ParentGuid)}'");

                // First cascade step for GAR houses: OKATO matched as parameter type 6 through an
                // extra join.
                if (filters.Okato != null)
                {
                    query.Join.Add("left join houses_params hp on hp.objectid = h.objectid");
                    query.Where.Add($"hp.typeid = 6 and hp.value = '{EscapeSql(filters.Okato)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    // The join and condition are removed by exact text so the KLADR step can add
                    // the same join alias hp again without a duplicate.
                    query.Join.Remove("left join houses_params hp on hp.objectid = h.objectid");
                    query.Where.Remove($"hp.typeid = 6 and hp.value = '{EscapeSql(filters.Okato)}'");
                }

                // KLADR is tried only when OKATO was not given or matched nothing.
                if (count1 == 0 && filters.Kladr != null)
                {
                    query.Join.Add("left join houses_params hp on hp.objectid = h.objectid");
                    query.Where.Add($"hp.typeid = 10 and hp.value = '{EscapeSql(filters.Kladr)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    query.Join.Remove("left join houses_params hp on hp.objectid = h.objectid");
                    query.Where.Remove($"hp.typeid = 10 and hp.value = '{EscapeSql(filters.Kladr)}'");
                }

                if (count1 == 0 && filters.Name != null)
                {
                    // Without AddName, only houses whose additional numbers are both empty or null
                    // are accepted. For example, "12" then finds plain house 12 but not 12 with a
                    // building suffix.
                    if (filters.AddName == null)
                    {
                        query.Where.Add($"((h.addnum1 = '' or h.addnum1 is null) and (h.addnum2 = '' or h.addnum2 is null))");
                    }
                    else
                    {
                        var add = EscapeSql(filters.AddName.ToLower());
                        // The additional-number filter accepts a hit in either addnum1 or addnum2,
                        // by substring or exact match depending on strong.
                        query.Where.Add(strong == 0 ? $" (lower(h.addnum1) like '%{add}%' or lower(h.addnum2) like '%{add}%')" : $" (lower(h.addnum1) = '{add}' or lower(h.addnum2) = '{add}')");
                    }

                    var name = EscapeSql(filters.Name.ToLower());
                    // The house number filter is added after the additional-number filter; both
                    // are combined in the same WHERE list.
                    query.Where.Add(strong == 0 ? $"lower(h.housenum) like '%{name}%'" : $"lower(h.housenum) = '{name}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    // Runs the unfiltered base query when no cascade step produced rows.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }

                var aList1 = new List<GarHouseType>();
                // The GAR branch reads its total from the first result table just like the FIAS
                // branch, but keeps separate variables because each branch returns on its own.
                var count2 = Convert.ToInt64(ds.Tables[0].Rows[0]["count"]);

                if (count1 > 0)
                {
                    foreach (DataRow row in ds.Tables[1].Rows.Cast<DataRow>())
                    {
                        var ao = new GarHouseType();
                        // GarHouseType has no AoId; the house GUID goes to AoGuid and the numeric
                        // object id to ObjectId.
                        if (row["objectid"] != DBNull.Value)
                            ao.ObjectId = Convert.ToInt64(row["objectid"]);

                        if (row["objectguid"] != DBNull.Value)
                            ao.AoGuid = Guid.Parse(row["objectguid"].ToString());

                        if (row["parentguid"] != DBNull.Value)
                            ao.ParentGuid = Guid.Parse(row["parentguid"].ToString());

                        if (row["okato"] != DBNull.Value)
                            ao.OKATO = row["okato"].ToString();

                        if (row["oktmo"] != DBNull.Value)
                            ao.OKTMO = row["oktmo"].ToString();

                        if (row["housenum"] != DBNull.Value)
                            ao.HouseNum = row["housenum"].ToString();

                        if (row["addnum1"] != DBNull.Value)
                            ao.AddNum1 = row["addnum1"].ToString();

                        if (row["addnum2"] != DBNull.Value)
                            ao.AddNum2 = row["addnum2"].ToString();

                        if (row["postalcode"] != DBNull.Value)
                            ao.PostalCode = row["postalcode"].ToString();

                        ao.HouseType = ControllerHelper.GetDictionaryType(row, "typeId", "typeName", "typeShortName");
                        ao.AddType1 = ControllerHelper.GetDictionaryType(row, "type1Id", "type1Name", "type1ShortName");
                        ao.AddType2 = ControllerHelper.GetDictionaryType(row, "type2Id", "type2Name", "type2ShortName");

                        if (row["cadnum"] != DBNull.Value)
                            ao.CadNum = row["cadnum"].ToString();

                        if (row["updatedate"] != DBNull.Value)
                            ao.UpdateDate = Convert.ToDateTime(row["updatedate"]);

                        aList1.Add(ao);
                    }
                }

                // The GAR branch returns here, so the FIAS code after the else is never reached
                // for GAR requests.
                var result1 = new ResultObject<GarHouseType>
                {
                    TotalPages = ControllerHelper.CalcTotalPages(count2, paging.Size),
                    TotalRecords = count2,
                    Objects = aList1,
                    Version = "1.0.1",
                };

                return result1;
            }
            else
            {
                // FIAS house columns are selected without a table prefix, except for the two
                // status tables joined below.
                query.Select.Add("houseid, houseguid, aoguid, okato, oktmo, housenum, buildnum, strucnum");
                query.Select.Add("e.eststatid, e.name as eststatName, e.shortname as eststatShortName");
                query.Select.Add("s.strstatid, s.name as strstatName, s.shortname as strstatShortName");
                query.Select.Add("cadnum, postalcode, divtype, updatedate");

                query.From = "house";
                query.Join.Add("left join eststat e on e.eststatid = house.eststatus");
                query.Join.Add("left join strstat s on s.strstatid = house.strstatus");

                // isActual for FIAS houses means the end date is later than today by the server's
                // local clock, formatted as yyyy-MM-dd.
                if (isActual == 1)
                    query.Where.Add($"enddate > '{DateTime.Now:yyyy-MM-dd}'");

                if (filters.ParentGuid != null)
                    query.Where.Add($"aoguid = '{EscapeSql(filters.ParentGuid)}'");

                // FIAS houses have no KLADR step; after OKATO the cascade goes straight to the
                // name search.
                if (filters.Okato != null)
                {
                    query.Where.Add($"okato = '{EscapeSql(filters.Okato)}'");
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                    query.Where.Remove($"okato = '{EscapeSql(filters.Okato)}'");
                }

                // With an OKATO hit, the name and fallback steps are skipped and ds keeps the
                // OKATO result.
                if (count1 == 0 && filters.Name != null)
                {
                    if (filters.AddName == null)
                    {
                        // Without AddName, only houses with no building and no structure number
                        // are matched.
                        query.Where.Add($"((buildnum = '' or buildnum is null) and (strucnum = '' or strucnum is null))");
                    }
                    else
                    {
                        var add = EscapeSql(filters.AddName.ToLower());
                        query.Where.Add(strong == 0 ? $"(lower(buildnum) like '%{add}%' or lower(strucnum) like '%{add}%')" : $"(lower(buildnum) = '{add}' or lower(strucnum) = '{add}')");
                    }

                    var name = EscapeSql(filters.Name.ToLower());
                    query.Where.Add(strong == 0 ? $"lower(housenum) like '%{name}%'" : $"lower(housenum) = '{name}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    // The base query runs when no earlier step returned rows, so the tables read
                    // next always exist.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                
                var aList = new List<HouseType>();
                // Total match count for paging, taken from the first result table.
                var count = Convert.ToInt64(ds.Tables[0].Rows[0]["count"]);

                if (count1 > 0)
                {
                    foreach (DataRow row in ds.Tables[1].Rows.Cast<DataRow>())
                    {
                        var ao = new HouseType();
                        // FIAS houseid is parsed as a GUID into AoId, while houseguid is the
                        // stable house identifier in AoGuid.
                        if (row["houseid"] != DBNull.Value)
                            ao.AoId = Guid.Parse(row["houseid"].ToString());

                        if (row["houseguid"] != DBNull.Value)
                            ao.AoGuid = Guid.Parse(row["houseguid"].ToString());

                        if (row["aoguid"] != DBNull.Value)
                            ao.ParentGuid = Guid.Parse(row["aoguid"].ToString());

                        if (row["okato"] != DBNull.Value)
                            ao.OKATO = row["okato"].ToString();

                        if (row["oktmo"] != DBNull.Value)
                            ao.OKTMO = row["oktmo"].ToString();

                        if (row["housenum"] != DBNull.Value)
                            ao.HouseNum = row["housenum"].ToString();

                        if (row["buildnum"] != DBNull.Value)
                            ao.BuildNum = row["buildnum"].ToString();

                        if (row["strucnum"] != DBNull.Value)
                            ao.StructNum = row["strucnum"].ToString();

                        // Estate and structure status are mapped from their joined dictionary
                        // columns, in the same way as the GAR house types.
                        ao.EstStatus = ControllerHelper.GetDictionaryType(row, "eststatid", "eststatName", "eststatShortName");
                        ao.StrStatus = ControllerHelper.GetDictionaryType(row, "strstatid", "strstatName", "strstatShortName");

                        if (row["cadnum"] != DBNull.Value)
                            ao.CadNum = row["cadnum"].ToString();

                        if (row["postalcode"] != DBNull.Value)
                            ao.PostalCode = row["postalcode"].ToString();

                        // divtype is a column of the FIAS house row and is unrelated to the
                        // divType request parameter.
                        if (row["divtype"] != DBNull.Value)
                            ao.DivType = Convert.ToInt32(row["divtype"]);

                        if (row["updatedate"] != DBNull.Value)
                            ao.UpdateDate = Convert.ToDateTime(row["updatedate"]);

                        aList.Add(ao);
                    }
                }

                // Both branches report the same version string in the result.
                var result = new ResultObject<HouseType>
                {
                    TotalPages = ControllerHelper.CalcTotalPages(count, paging.Size),
                    TotalRecords = count,
                    Objects = aList,
                    Version = "1.0.1",
                };

                return result;
            }
        }

        /// <summary>
        /// Builds and runs the address-object query for every level other than houses and rooms and
        /// maps rows into AddressObjectType. Both data sets select the same aliases, so one mapping
        /// loop and FillObjectCode serve either.
        /// </summary>
        private object GetAddrObj(DbClient dbClient, AdrObjectElementsFilters filters, PagingInfoType paging, int divType, int useGar, int allRecord, int isActual, int strong)
        {
            var ds = new DataSet();
            var aList = new List<AddressObjectType>();
            long count1 = 0;

            var query = new PgQueryBuilder();

            if (allRecord == 1)
            {
                query.Limit = paging.Size;
                query.Offset = paging.Index * paging.Size;
            }
            else
                query.Limit = 1;

            if (useGar == 1)
            {
                // GAR fills offname from the object name and shortname from its type name;
                // formalname and aoid do not exist there and are selected as null.
                query.Select.Add("ao.objectid, null as aoid, ao.objectguid as aoguid, ao.name as offname, null as formalname, ao.typename as shortname, ao.level as aolevel, ao.updatedate, t.name as longname");
                query.Select.Add("(select value from addr_obj_params where objectid = ao.objectid and typeid = 6 order by updatedate limit 1) as okato");
                query.Select.Add("(select value from addr_obj_params where objectid = ao.objectid and typeid = 5 order by updatedate limit 1) as postalcode");
                query.Select.Add("(select value from addr_obj_params where objectid = ao.objectid and typeid = 7 order by updatedate limit 1) as oktmo");
                // The code column comes from parameter type 10, the same type the KLADR step
                // filters on.
                query.Select.Add("(select value from addr_obj_params where objectid = ao.objectid and typeid = 10 order by updatedate limit 1) as code");

                query.From = "addr_obj ao";


                // divType 0 uses the administrative hierarchy and any other value the municipal
                // one.
                var tableName = divType == 0 ? "adm_hierarchy" : "mun_hierarchy";

                query.Join.Add($"left join {tableName} hr on ao.objectid = hr.objectid");
                // Full type names are found by matching both the level, cast to integer, and the
                // short type name.
                query.Join.Add($"left join addr_obj_types t on (ao.level::integer = t.level) and (ao.typename = t.shortname)");

                query.Where.Add("hr.isactive = 1");

                if (isActual == 1)
                    query.Where.Add("ao.isactual = 1");

                // Region, area, city, place, plan and street codes are read only from the
                // administrative hierarchy; with the municipal one they are null, which
                // FillObjectCode turns into an empty ObjectCode.
                query.Select.Add(divType == 0 ? "hr.regioncode, hr.areacode, hr.citycode, hr.placecode, hr.plancode, hr.streetcode" : "null as regioncode, null as areacode, null as citycode, null as placecode, null as plancode, null as streetcode");

                // With a parent GUID, the parent is joined as ao2, filtered by that GUID and
                // required to be actual; its GUID is also returned as parentguid.
                if (filters.ParentGuid != null)
                {
                    query.Select.Add($"ao2.objectguid as parentguid");
                    query.Join.Add($"left join addr_obj ao2 on ao2.objectid = hr.parentobjid");
                    query.Where.Add($"ao2.objectguid = '{EscapeSql(filters.ParentGuid)}'");
                    query.Where.Add($"ao2.isactual = 1");
                }
                else
                    query.Select.Add("(select objectguid from addr_obj where objectid = hr.parentobjid and isactive = 1) as parentguid");

                // The level is compared as quoted text.
                if (filters.Level != null)
                    query.Where.Add($"ao.level = '{EscapeSql(filters.Level)}'");

                if (filters.Type != null)
                    query.Where.Add($"lower(shortname) like '%{EscapeSql(filters.Type.ToLower())}%'");

                // OKATO step: the parameter join and its two conditions are added as three
                // separate entries and removed again by exact text after the query.
                if (filters.Okato != null)
                {
                    query.Join.Add($"left join addr_obj_params ap on ap.objectid = ao.objectid");
                    query.Where.Add($"ap.typeid = 6");
                    query.Where.Add($"ap.value = '{EscapeSql(filters.Okato)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    query.Join.Remove($"left join addr_obj_params ap on ap.objectid = ao.objectid");
                    query.Where.Remove($"ap.typeid = 6");
                    query.Where.Remove($"ap.value = '{EscapeSql(filters.Okato)}'");
                }

                // KLADR step, tried only when OKATO was absent or found no rows; it reuses the
                // alias ap, which is only possible because the OKATO entries were removed.
                if (count1 == 0 && filters.Kladr != null)
                {
                    query.Join.Add($"left join addr_obj_params ap on ap.objectid = ao.objectid");
                    query.Where.Add($"ap.typeid = 10");
                    query.Where.Add($"ap.value = '{EscapeSql(filters.Kladr)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;

                    query.Join.Remove($"left join addr_obj_params ap on ap.objectid = ao.objectid");
                    query.Where.Remove($"ap.typeid = 10");
                    query.Where.Remove($"ap.value = '{EscapeSql(filters.Kladr)}'");
                }

                // The name is matched on ao.name by substring or exact value depending on strong;
                // a Type filter on the type name is added as well.
                if (count1 == 0 && filters.Name != null)
                {
                    query.Where.Add(strong == 0 ? $"lower(ao.name) like '%{EscapeSql(filters.Name.ToLower())}%'" : $"lower(ao.name) = '{EscapeSql(filters.Name.ToLower())}'");
                    if (filters.Type != null)
                        query.Where.Add($"lower(ao.typename) like '%{EscapeSql(filters.Type.ToLower())}%'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    // The base query runs when no cascade step returned rows.
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
            }
            else
            {
                // FIAS address objects have no numeric objectid, so it is selected as null.
                query.Select.Add("null as objectid, aoid, aoguid, parentguid, regioncode, areacode, citycode, placecode, plancode, streetcode, code");
                query.Select.Add("formalname, offname, shortname, okato, oktmo, aolevel, postalcode, updatedate, s.socrname as longname");

                query.From = "public.addrobj";

                // Full type names come from socrbase, matched on level and short name.
                query.Join.Add("left join socrbase s on s.level = addrobj.aolevel and s.scname = addrobj.shortname");

                // isActual restricts FIAS objects to actstatus 1.
                if (isActual == 1)
                    query.Where.Add("actstatus = 1");

                if (filters.ParentGuid != null)
                    query.Where.Add($"parentguid = '{EscapeSql(filters.ParentGuid)}'");

                if (filters.Level != null)
                    query.Where.Add($"aolevel = '{EscapeSql(filters.Level)}'");

                if (filters.Type != null)
                    query.Where.Add($"lower(shortname) like '%{EscapeSql(filters.Type.ToLower())}%'");

                // FIAS stores OKATO as a column, so this step needs only a WHERE condition and no
                // join.
                if (filters.Okato != null)
                {
                    query.Where.Add($"okato = '{EscapeSql(filters.Okato)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                    query.Where.Remove($"okato = '{EscapeSql(filters.Okato)}'");
                }

                // KLADR is matched against the code column.
                if (count1 == 0 && filters.Kladr != null)
                {
                    query.Where.Add($"code = '{EscapeSql(filters.Kladr)}'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                    query.Where.Remove($"code = '{EscapeSql(filters.Kladr)}'");
                }

                // FIAS matches the name against formalname rather than offname.
                if (count1 == 0 && filters.Name != null)
                {
                    query.Where.Add(strong == 0 ? $"lower(formalname) like '%{EscapeSql(filters.Name.ToLower())}%'" : $"lower(formalname) = '{EscapeSql(filters.Name.ToLower())}'");
                    if (filters.Type != null)
                        query.Where.Add($"lower(shortname) like '%{EscapeSql(filters.Type.ToLower())}%'");

                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
                else if (count1 == 0)
                {
                    var sql = query.GetQueryWithCount();
                    ds = dbClient.ExecuteDataSet(sql);
                    count1 = ds.Tables[1].Rows.Count;
                }
            }

            // Total from the first result table drives TotalRecords and TotalPages; count1 only
            // reflects the page.
            var count = Convert.ToInt64(ds.Tables[0].Rows[0]["count"]);

            if (count1 > 0)
            {
                foreach (DataRow row in ds.Tables[1].Rows.Cast<DataRow>())
                {
                    var ao = new AddressObjectType();

                    // ObjectId is set only for GAR rows.
                    if (row["objectid"] != DBNull.Value)
                        ao.ObjectId = Convert.ToInt64(row["objectid"]);

                    if (row["aoid"] != DBNull.Value)
                        ao.AoId = Guid.Parse(row["aoid"].ToString());

                    if (row["aoguid"] != DBNull.Value)
                        ao.AoGuid = Guid.Parse(row["aoguid"].ToString());

                    if (row["parentguid"] != DBNull.Value)
                        ao.ParentGuid = Guid.Parse(row["parentguid"].ToString());

                    if (row["code"] != DBNull.Value)
                        ao.Code = row["code"].ToString();

                    if (row["formalname"] != DBNull.Value)
                        ao.FormalName = row["formalname"].ToString();

                    if (row["offname"] != DBNull.Value)
                        ao.OffName = row["offname"].ToString();

                    if (row["shortname"] != DBNull.Value)
                        ao.ShortName = row["shortname"].ToString();

                    if (row["okato"] != DBNull.Value)
                        ao.OKATO = row["okato"].ToString();

                    if (row["oktmo"] != DBNull.Value)
                        ao.OKTMO = row["oktmo"].ToString();

                    // AoLevel must be set before FillObjectCode runs, because that method uses it
                    // to choose which code column to read.
                    if (row["aolevel"] != DBNull.Value)
                        ao.AoLevel = Convert.ToInt32(row["aolevel"]);

                    if (row["postalcode"] != DBNull.Value)
                        ao.PostalCode = row["postalcode"].ToString();

                    if (row["updatedate"] != DBNull.Value)
                        ao.UpdateDate = Convert.ToDateTime(row["updatedate"]);

                    if (row["longname"] != DBNull.Value)
                        ao.LongTypeName = row["longname"].ToString();

                    // Copies the one hierarchy code that belongs to the object's own level into
                    // ObjectCode.
                    FillObjectCode(ao, row);

                    aList.Add(ao);
                }
            }

            // Wraps the mapped objects with the total and derived page count.
            var result = new ResultObject<AddressObjectType>
            {
                TotalPages = ControllerHelper.CalcTotalPages(count, paging.Size),
                TotalRecords = count,
                Objects = aList,
                Version = "1.0.1",
            };

            return result;
        }

        /// <summary>
        /// Picks the code column for the object's level and stores its text in ObjectCode. Levels
        /// not in the map leave ObjectCode unchanged.
        /// </summary>
        private static void FillObjectCode(AddressObjectType ao, DataRow row)
        {
            // Maps levels to code columns. Levels 3 and 4 and any level above 8 have no entry.
            var fields = new Dictionary<int, string>
            {
                { 1, "regioncode" },
                { 2, "areacode"  },
                { 5, "citycode" },
                { 6, "placecode" },
                { 7, "plancode" },
                { 8, "streetcode" },
            };

            // For example, AoLevel 7 selects plancode and AoLevel 4 selects nothing.
            var key = ao.AoLevel;
            if (fields.ContainsKey(key))
            {
                var fldName = fields[key];
                // A DBNull cell is not null to ?., so ToString runs and yields an empty string
                // instead of leaving ObjectCode null.
                ao.ObjectCode = row[fldName]?.ToString();
            }
        }
    }
}
