using Allabex.ServiceFias.Common.Data;
using Allabex.ServiceFias.Extensions;
using System.Data;
using System.Data.Common;

namespace Allabex.ServiceFias.API
{
    /// <summary>
    /// Вспомогательный класс. Методы для формирования структур данных, возвращаемых клиентам. 
    /// Таких как <see cref="AddressResult"/>
    /// </summary>
    public static class ControllerHelper
    {
        /// <summary>
        /// Получить количество страниц при пагинации
        /// </summary>
        /// <param name="totalRecords">Количество записей</param>
        /// <param name="pagingSize">Размер страницы</param>
        public static int CalcTotalPages(long totalRecords, int pagingSize)
        {
            if (totalRecords == 0)
            {
                return 0;
            }

            // A zero page size yields 0 pages instead of throwing on division by zero.
            if (pagingSize != 0)
            {
                // Cast to double so the division isn't integer-truncated before rounding up: 101
                // records at page size 20 gives 5.05, which becomes 6 pages.
                return (int)Math.Ceiling((double)totalRecords / pagingSize);
            }

            return 0;
        }

        /// <summary>
        /// Получить тип справочника из строки. Считается, что имена колонок в сете будут 'id', 'name', 'shortName'
        /// Если значения ID нет, то вернется null на выходе
        /// </summary>
        public static DictionaryType GetDictionaryType(DataRow row,
            string idColumnName,
            string nameColumnName,
            string shortNameColumnName)
        {
            var idStr = row[idColumnName]?.ToString();

            // A null or empty id means no dictionary entry, so the caller gets null rather than an
            // exception from int.Parse.
            if (string.IsNullOrEmpty(idStr))
            {
                return null;
            }

            var type = new DictionaryType
            {
                Id = int.Parse(idStr),
                Name = row[nameColumnName]?.ToString(),
                ShortName = row[shortNameColumnName]?.ToString()
            };

            return type;
        }

        /// <summary>
        /// Получить тип справочника из строки. Считается, что имена колонок в сете будут 'id', 'name', 'shortName'
        /// Если значения ID нет, то вернется null на выходе
        /// </summary>
        public static DictionaryType GetDictionaryType(this DbDataReader reader,
            string idColumnName,
            string nameColumnName = null,
            string shortNameColumnName = null)
        {
            var idStr = reader.GetStringVal(idColumnName);

            if (string.IsNullOrEmpty(idStr))
            {
                return null;
            }

            var type = new DictionaryType
            {
                Id = int.Parse(idStr)
            };

            // The name and short name columns are optional for the reader overload. When a column
            // name is omitted, that property is left unset.
            if (!string.IsNullOrEmpty(nameColumnName))
            {
                type.Name = reader.GetStringVal(nameColumnName);
            }

            if (!string.IsNullOrEmpty(shortNameColumnName))
            {
                type.ShortName = reader.GetStringVal(shortNameColumnName);
            }

            return type;
        }

        /// <summary>
        /// Формирует полное название строки адреса из строк адресных объектов (уровней) от страны до н.п.
        /// такой как 'Респ Татарстан, г Казань' например
        /// </summary>
        public static string GetFullName(List<DataRow> rows)
        {
            var result = "";

            foreach (var row in rows)
            {
                if (row["level"].ToString() == "1")
                {
                    // Level 1 republics and cities put the type first ("Респ Татарстан"). Every
                    // other level 1 type goes after the name.
                    if (row["typeName"].ToString() == "Респ" || row["typeName"].ToString() == "г")
                    {
                        // These four republic names are adjectives, so the type goes after them,
                        // as in "Удмуртская Респ".
                        if (row["name"].ToString() == "Кабардино-Балкарская" || row["name"].ToString() == "Карачаево-Черкесская" || row["name"].ToString() == "Удмуртская" || row["name"].ToString() == "Чеченская")
                        {
                            result += $"{row["name"]} {row["typeName"]}, ";
                        }
                        else
                        {
                            result += $"{row["typeName"]} {row["name"]}, ";
                        }
                        
                    }
                    else
                    {
                        result += $"{row["name"]} {row["typeName"]}, ";
                    }
                }
                else if (row["level"].ToString() == "2")
                {
                    // Level 2 always puts the name first. Any level other than 1 or 2 puts the
                    // type first.
                    result += $"{row["name"]} {row["typeName"]}, ";
                }
                else
                {
                    result += $"{row["typeName"]} {row["name"]}, ";
                }
            }

            // An empty row list leaves an empty result, so there is no trailing ", " to strip.
            if (result.Length < 2)
            {
                return result;
            }

            // Drops the final ", " separator that every row appends.
            return result.Remove(result.Length - 2);
        }
    }
}
