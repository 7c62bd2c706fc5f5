using System.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The licence state of a product complex for its activation: the complex and its versions, the
    /// organisation the licence is for, and the licence data (<see cref="Data"/>).
    /// </summary>
    public class ActivationOutcome
    {
        public string ComplexName { get; set; }

        public string ComplexVersion { get; set; }

        public string ComplexBuild { get; set; }

        public string XpksVersion { get; set; }

        public string XpksVersion01 { get; set; }

        public string OrgInn { get; set; }

        public string OrgName { get; set; }

        public string Region { get; set; }

        public DataSet Data { get; set; }

        /// <summary>The signature of the activation key the user entered.</summary>
        public string Signature { get; set; }

        /// <summary>
        /// The first row matching <paramref name="filter"/> (a DataTable.Select expression) in the
        /// table <paramref name="table"/> of <see cref="Data"/>, named or given by its index; null
        /// when there is none.
        /// </summary>
        public DataRow GetFirstRow(string table, string filter)
        {
            if (Data == null)
                return null;
            int index;
            var dataTable = Data.Tables.Contains(table) ? Data.Tables[table]
                : int.TryParse(table, out index) && index >= 0 && index < Data.Tables.Count ? Data.Tables[index] : null;
            if (dataTable == null)
                return null;
            var rows = dataTable.Select(filter);
            return rows.Length == 0 ? null : rows[0];
        }

        /// <summary>
        /// The first row of the first table of <see cref="Data"/>; null when there is none.
        /// </summary>
        public DataRow GetFirstRow()
        {
            return Data == null || Data.Tables.Count == 0 || Data.Tables[0].Rows.Count == 0 ? null : Data.Tables[0].Rows[0];
        }
    }
}
