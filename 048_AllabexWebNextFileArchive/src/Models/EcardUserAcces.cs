using System.Data;
using System.Reflection;
using Newtonsoft.Json;

namespace Allabex.WebNext.FileArchive.Models
{
    /// <summary>
    /// Информация о правах пользователя на ecard
    /// </summary>
    public class EcardUserAcces
    {
        /// <summary>
        /// Удалить ecard
        /// </summary>
        [JsonProperty("deleted")]
        public int deleted;
        /// <summary>
        /// Обновить карточку
        /// </summary>
        [JsonProperty("updated")]
        public int updated;
        /// <summary>
        /// Создать/удалить ecards в ecard
        /// </summary>
        [JsonProperty("link")]
        public int link;
        /// <summary>
        /// Создать attrs в ecard
        /// </summary>
        [JsonProperty("object")]
        public int @object;
        /// <summary>
        /// Ид пользователя
        /// </summary>
        [JsonProperty("uid")]
        public int uid;
        /// <summary>
        /// Логин
        /// </summary>
        [JsonProperty("loginame")]
        public string loginame;
        [JsonProperty("is_user")]
        public int is_user;
        [JsonProperty("own")]
        public int own;
        /// <summary>
        /// Разрешить удаление карточки
        /// </summary>
        [JsonProperty("grant_access")]
        public int grant_access;
        /// <summary>
        /// Запретить удаление карточки
        /// </summary>
        [JsonProperty("deny_access")]
        public int deny_access;

        /// <summary>
        /// Builds an empty table with one column per public instance field, named and typed as the
        /// field. A new public field therefore adds a column, and removing or renaming one changes
        /// the table shape that ToDataRow fills.
        /// </summary>
        public static DataTable GetDataTable()
        {
            DataTable table = new DataTable();
            // GetFields returns only public fields, so properties or private members added later
            // never get a column.
            FieldInfo[] fis = typeof(EcardUserAcces).GetFields();
            foreach (var fi in fis)
            {
                table.Columns.Add(new DataColumn(fi.Name, fi.FieldType));
            }
            return table;
        }

        /// <summary>
        /// The table must come from GetDataTable, or share its column names, because every field is
        /// written by name and a missing column throws.
        /// </summary>
        public DataRow ToDataRow(DataTable ecardUserAccesTable)
        {
            // NewRow does not add the row to the table; the caller must add it.
            DataRow row = ecardUserAccesTable.NewRow();
            FieldInfo[] fields = typeof(EcardUserAcces).GetFields();
            foreach (var fi in fields)
            {
                // Values are boxed as they stand, so a null loginame is stored as a null value.
                row[fi.Name] = fi.GetValue(this);
            }
            return row;
        }
    }
}
