/*
 * Answers a GET with a dictionary holding an "address" text and a "version" string, built from
 * FIAS tables. The guid is tried first as an address object, then as a house, then as a room. A
 * room leads to its house, a house leads to its address object, and GetAddrobj climbs from there
 * to the top of the parentguid chain. The parts are joined from the region level down to house,
 * building, structure, flat and room, with the most specific postal code put in front. Exceptions
 * are logged, and the dictionary is returned as it stands at that point.
 */
using System.Data;
using System.Text;

using Allabex.ServiceFias.Data;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.ServiceFias.API;

/// <summary>
/// Контроллер для запроса информации по адресной строке
/// </summary>
[Authorize]
[Route("api/[controller]")]
public class AddressController : Controller
{

    // GET <controller>/84c80ab1-e069-46ae-bbcc-6ebdacf59a4b
    /// <summary>
    /// Запрос на получение адресной строки по guid`у элемента из фиас
    /// </summary>
    /// <param name="guid">Уникальный guid из фиас для запроса на адресную строку</param>
    /// <returns>JSON экземпляр класса Address</returns>
    [HttpGet]
    [HttpGet("{guid}")]
    public Dictionary<string, string> Get(string guid)
    {
        Dictionary<string, string> result = new();
        string addrStr = "";

        try
        {
            DataSet setAddr = new DataSet();
            // All three tables start empty. tableAddrobj is later replaced by the table GetAddrobj
            // returns, while tableHouse and tableRoom are filled in place by ExecuteReaderLoad.
            DataTable tableHouse = setAddr.Tables.Add("house");
            DataTable tableAddrobj = setAddr.Tables.Add("addrobj");
            DataTable tableRoom = setAddr.Tables.Add("room");

            // Both keys are added before any check, so every early return and the catch path give
            // a dictionary with "address". After an exception it is still the empty string.
            result.Add("address", string.Empty);
            result.Add("version", "1.0.1");

            LogFiles.Logger.Info("AddressController, начало контролей");

            if (!ParametersConfig.OptionAPI)
            {
                result["address"] = "Сервис работает в режиме загрузки информации";
                return result;
            }

            // The Trim test also rejects input made only of whitespace, such as "   ".
            if (string.IsNullOrEmpty(guid) || guid.Trim() == string.Empty)
            {
                result["address"] = "Пустой идентификатор адреса";
                return result;
            }

            // The parsed value is thrown away. The original guid string goes into the queries
            // below.
            if (!Guid.TryParse(guid, out _))
            {
                result["address"] = "Идентификатор адреса невозможно привести к типу System.Guid";
                return result;
            }

            LogFiles.Logger.Info("AddressController, конец контролей");

            #region запрос на строку адреса по guid

            LogFiles.Logger.Info("AddressController, начало выполнения");

            // The client is disposed when the using block ends, whichever branch the lookup takes.
            using (DbClient client = DataProvider.GetDbClient(FiasType.Fias))
            {
                tableAddrobj = GetAddrobj(client, guid);

                // The house and room lookups run only when no active address object has this guid.
                if (tableAddrobj.Rows.Count == 0)
                {
                    // Only the date part of the local time goes into the enddate comparison.
                    var dateNow = DateTime.Now;

                    string sqlquery = $@"
select
    house.*,
    e.name as eststatusname,
    s.name as strstatusname
from house
left join eststat e on house.eststatus = e.eststatid
left join strstat s on house.strstatus = s.strstatid
where houseguid = '{guid}' and enddate > '{dateNow:yyyy-MM-dd}'";

                    client.ExecuteReaderLoad(sqlquery, tableHouse);

                    // When no house matches either, the guid is tried as a room, taking only rows
                    // whose nextid is null.
                    if (tableHouse.Rows.Count == 0)
                    {
                        sqlquery = @"
select
    room.*,
    f.shortname as flattp,
    r.shortname as roomtp
from room
left join flattype f on room.flattype = f.fltypeid
left join roomtype r on room.roomtypeid = r.rmtypeid
where roomguid = '" + guid + "' and nextid is null";

                        client.ExecuteReaderLoad(sqlquery, tableRoom);

                        if (tableRoom.Rows.Count != 0)
                        {
                            // The room's own houseguid column links it to the house. The house is
                            // then loaded into tableHouse, so the house-level parts are printed
                            // for a room as well.
                            var houseId = tableRoom.Rows[0]["houseguid"];
                            Guid.TryParse(houseId?.ToString(), out Guid houseGuid);
                            sqlquery = $@"
select
    house.*,
    e.name as eststatusname,
    s.name as strstatusname
from house
left join eststat e on house.eststatus = e.eststatid
left join strstat s on house.strstatus = s.strstatid
where houseguid = '{houseGuid}' and enddate > '{dateNow:yyyy-MM-dd}'";

                            client.ExecuteReaderLoad(sqlquery, tableHouse);

                            // The house's aoguid becomes the start of the chain walked up by
                            // GetAddrobj.
                            tableAddrobj = GetAddrobj(client, tableHouse.Rows[0]["aoguid"].ToString());
                        }
                    }
                    else
                    {
                        tableAddrobj = GetAddrobj(client, tableHouse.Rows[0]["aoguid"].ToString());
                    }
                }

                // This holds the postal code with ", " appended. Later levels overwrite it, so the
                // room code wins over the house code, and the house code wins over the address
                // object code.
                string addrPostalCode = "";
                if (tableAddrobj.Rows.Count != 0)
                {
                    //Областной уровень
                    foreach (DataRow row in tableAddrobj.Rows)
                    {
                        // Rows arrive ordered by level, and each one adds "formalname shortname,
                        // ". Two rows ("A", "обл") and ("B", "г") give "A обл, B г, ". The postal
                        // code is overwritten on each row, so the last row's code is kept.
                        addrStr += row["formalname"]?.ToString() + " " + row["shortname"]?.ToString() + ", ";
                        addrPostalCode = row["postalcode"]?.ToString() + ", ";
                    }
                    // This cuts the trailing ", ", leaving "A обл, B г". The loop has run at least
                    // once, so the string is at least two characters long.
                    addrStr = addrStr.Substring(0, addrStr.Length - 2);

                    //Уровень объекта
                    if (tableHouse.Rows.Count != 0)
                    {
                        // Each house part is added only when its column is not DBNull. The status
                        // name comes from the left join and goes before the number.
                        if (tableHouse.Rows[0]["housenum"] != DBNull.Value)
                        {
                            addrStr += ", " + tableHouse.Rows[0]["eststatusname"]?.ToString() + " " + tableHouse.Rows[0]["housenum"]?.ToString();
                        }
                        if (tableHouse.Rows[0]["buildnum"] != DBNull.Value)
                        {
                            addrStr += ", корпус " + tableHouse.Rows[0]["buildnum"]?.ToString();
                        }
                        if (tableHouse.Rows[0]["strucnum"] != DBNull.Value)
                        {
                            addrStr += ", " + tableHouse.Rows[0]["strstatusname"]?.ToString() + " " + tableHouse.Rows[0]["strucnum"]?.ToString();
                        }
                        addrPostalCode = tableHouse.Rows[0]["postalcode"]?.ToString() + ", ";

                        //Уровень помещения
                        if (tableRoom.Rows.Count != 0)
                        {
                            if (tableRoom.Rows[0]["flatnumber"] != DBNull.Value)
                            {
                                addrStr += ", " + tableRoom.Rows[0]["flattp"]?.ToString() + " " + tableRoom.Rows[0]["flatnumber"]?.ToString();
                            }
                            if (tableRoom.Rows[0]["roomnumber"] != DBNull.Value)
                            {
                                // A room without a room type is labelled "комната".
                                addrStr += ", " + (tableRoom.Rows[0]["roomtp"] == DBNull.Value ? "комната" : tableRoom.Rows[0]["roomtp"]?.ToString()) + ' ' + tableRoom.Rows[0]["roomnumber"]?.ToString();
                            }
                            addrPostalCode = tableRoom.Rows[0]["postalcode"]?.ToString() + ", ";
                        }
                    }
                }

                // An empty postal code still leaves ", ", which is two characters long, so nothing
                // is added. A code "123456" gives "123456, " (8 characters), which is put at the
                // front.
                if (addrPostalCode.Length > 6)
                {
                    addrStr = addrStr.Insert(0, addrPostalCode);
                }

                result["address"] = addrStr;
            }

            LogFiles.Logger.Info("AddressController, конец выполнения");

            #endregion

        }
        catch (Exception ex)
        {
            StringBuilder str = new StringBuilder();
            // The error is only logged. The method then carries on to the normal return, so the
            // caller gets a normal response whose address is empty.
            str.AppendLine(ex.Message).AppendLine(ex.TargetSite!.Name).AppendLine(ex.StackTrace);
            LogFiles.Logger.Error("AddressController  " + str);
        }

        return result;
    }

    // POST <controller>
    [HttpPost]
    public void Post([FromBody] string value)
    {
    }

    // PUT <controller>/5
    [HttpPut("{id}")]
    public void Put(int id, [FromBody] string value)
    {
    }

    // DELETE <controller>/5
    [HttpDelete("{id}")]
    public void Delete(int id)
    {
    }

    /// <summary>
    /// Запрос на получение всех записей таблицы addrobj по входящему guid
    /// </summary>
    /// <param name="guid">Уникальный идентификатор</param>
    /// <returns>Экземпляр <see cref="DataTable"/></returns>
    public DataTable GetAddrobj(DbClient client, string guid)
    {
        DataTable table = new();
        // Input that is not a guid gives an empty table. Get treats that as no address object and
        // skips every level of the text.
        if (!Guid.TryParse(guid, out Guid aoGuid)) { return table; }
        // The recursive CTE starts at the active row for aoGuid and keeps joining the active row
        // whose aoguid equals the current parentguid, until no parent is found. It sorts on
        // aolevel cast to varchar, so the order is textual: "10" comes before "2".
        string sqlquery = @"
with recursive child_to_parents as (
select *
from addrobj
where aoguid = '" + aoGuid + @"' and actstatus = 1
union all
select ao.*
from addrobj as ao, child_to_parents
where ao.aoguid = child_to_parents.parentguid and ao.actstatus = 1)
select *, cast(aolevel as varchar) as level
from child_to_parents order by level";
        client.ExecuteReaderLoad(sqlquery, table);
        return table;
    }
}
