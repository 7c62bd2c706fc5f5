/*
 * Holds the shared state of one SMEV exchange item: a data source, a work id created anew for each
 * instance, an object code, a string link, the loaded DataSet and a Protocol. Errors and HasErrors
 * read straight from that Protocol, while Status and Num read the "status" and "num" cells of the
 * first table's first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public abstract class BaseSmevData
    {
        public DataSource DataSource { get; set; }

        public Guid WorkId { get; set; } = Guid.NewGuid();

        public string ObjCode { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// Converts the string Link on each read, so changing Link changes this value too.
        /// </summary>
        public int LinkInt => Link.To<int>();

        public DataSet Data { get; set; }

        /// <summary>
        /// Первая строка данных.
        /// </summary>
        public DataRow FirstRow => GetFirstRow(Data);

        private static DataRow GetFirstRow(DataSet data)
        {
            // When data is null the lifted comparison is false, so a null set, a set with no
            // tables and a first table with no rows all yield null instead of throwing.
            return data?.Tables.Count > 0 && data.Tables[0].Rows.Count > 0
                ? data.Tables[0].Rows[0]
                : null;
        }

        public Protocol Protocol { get; } = new Protocol();

        /// <summary>
        /// Yields null when Data is null; Num below does the same.
        /// </summary>
        public string Status => Data?.GetCellValue(0, 0, "status").To<string>();

        public string Num => Data?.GetCellValue(0, 0, "num").To<string>();

        public X509Certificate2 PersonalCertificate { get; set; }

        public List<string> Errors => Protocol.Errors;

        public bool HasErrors => Protocol.HasErrors;

        public override string ToString()
        {
            return $"Link: {Link}, HasErrors: {HasErrors}";
        }
    }
}
