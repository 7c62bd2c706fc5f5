/*
 * Describes one editable object property backed by a DataRow. The constructor copies metadata
 * columns into properties, while Value and OriginalValue read and write the row's "value" column
 * directly. SmuHistObjDiscr wraps the same row as a companion date property that works on the
 * "real_date" column and shows it as yyyyMMdd text.
 */
using System;
using System.Data;
using Allabex.Core.Serialization;
using Allabex.Core.Utils;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.SMU.WinViews.UI.PropertyGridL
{
    [Serializable]
    [GenerateXmlSerializer]
    public class SmuObjDiscr
    {
        public SmuObjDiscr()
        {
        }

        /// <summary>
        /// The row must contain every column read here. "is_historical" must hold a non-null int,
        /// and "dict_link" must hold an int whenever it is not empty, because both use direct
        /// casts.
        /// </summary>
        public SmuObjDiscr(DataRow row)
        {
            Row = row;
            // The type is upper-cased so it can be compared with the SmuObjPropertyType constants.
            DataType = row["Type"].ToString().ToUpper();
            Name = row["name"].ToString();
            Category = row["category"].ToString();
            Discription = row["description"].ToString();
            CodeDict = row["dict_code"].ToString();
            // An empty dictionary link is stored as -1.
            ObjDict = row["dict_link"].IsNullOrEmpty() ? -1 : (int) row["dict_link"];
            IsHistorical = (int)row["is_historical"] != 0;
            LinkParam = row["param_link"].To<int>();
            ReadOnly = row["readonly"].To<int>() != 0;
        }

        public bool ReadOnly { get; set; }
        public int LinkParam { get; set; }

        public bool IsHistorical { get; set; }

        public string Name { get; set; }

        public string Discription { get; set; }

        public DataRow Row { get; set; }

        public virtual object OriginalValue
        {
            get { return GetOriginalValue("value").ToString(); }
        }

        protected object GetOriginalValue(string columnName)
        {
            // Rows that have no Original version, such as newly added rows, fall back to the
            // Default version.
            var version = Row.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Default;
            return Row[columnName, version];
        }

        public virtual object Value
        {
            get
            {
                var result = Row["value"].ToString();
                return result;
            }
            set
            {
                if (value != null)
                {
                    var strValue = value.ToString();
                    // Text is cut to 250 characters. A 300-character value keeps its first 250,
                    // and a 40-character value is stored whole.
                    Row["value"] = strValue.Substring(0, strValue.Length > 250 ? 250 : strValue.Length);
                }
                else
                    Row["value"] = null;
            }
        }


        public string Category { get; set; }

        public string Code { get; set; }

        public string Cell { get; set; }

        public object ExtValue { get; set; }

        public string DataType { get; set; }
        public string TypeName { get; set; }
        public string EditorTypeName { get; set; }

        public string DataLen { get; set; }

        public string DataPrec { get; set; }

        public string Owner { get; set; }

        public int Users { get; set; }

        public int Allow { get; set; }

        public int ObjDict { get; set; } // Словарь

        public string CodeDict { get; set; } // Код Словаря

        public bool Changed { get; set; }

        public string ObjCode { get; set; }

        public bool Check { get; set; }
    }

    [Serializable]
    [GenerateXmlSerializer]
    public class SmuHistObjDiscr : SmuObjDiscr
    {
        public SmuHistObjDiscr()
        {
        }

        /// <summary>
        /// Built from the same row as the base property, with a suffixed name and the DATETIME
        /// type. The companion is not itself marked historical.
        /// </summary>
        public SmuHistObjDiscr(DataRow row)
            : base(row)
        {
            Name += " на дату";
            DataType = "DATETIME";
            Discription = Name;
            IsHistorical = false;
        }

        public override object OriginalValue
        {
            get
            {
                var val = GetOriginalValue("real_date");
                // Null, DBNull or empty dates give an empty string. Otherwise a date such as 5
                // March 2021 gives "20210305".
                return !val.IsNullOrDBNullOrEmpty() ? val.To<DateTime>().ToString("yyyyMMdd") : string.Empty;
            }
        }

        public override object Value
        {
            get
            {
                var val = Row["real_date"];
                return !val.IsNullOrDBNullOrEmpty() ? val.To<DateTime>().ToString("yyyyMMdd") : string.Empty;
            }
            set
            {
                // Null, DBNull or empty input first clears the date. Only null returns at once,
                // since the next line calls ToString on the value.
                if (value.IsNullOrDBNullOrEmpty())
                {
                    Row["real_date"] = DBNull.Value;
                    if (value == null)
                        return;
                }
                // Text is normalised by DateUtils.ToFormatString and then parsed. Text that fails
                // to parse stores DBNull.
                Row["real_date"] = DateTime.TryParse(DateUtils.ToFormatString(value.ToString()), out DateTime dt) ? (object)dt : DBNull.Value;
            }
        }
    }
}
