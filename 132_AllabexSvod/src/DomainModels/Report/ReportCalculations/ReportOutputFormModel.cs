using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the output form of a report (a summary built over the saved forms of a task): the
    /// periods, columns and filter values the user picks from and the result built from them.
    /// </summary>
    public class ReportOutputFormModel : ISimpleModel
    {
        private const string NOT_KNOWN = "Выходная форма отчета строится процедурами сервера, которые не называет ни один файл";

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The periods the output form can be built for.</summary>
        public DataTable GetReportPeriods()
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>The columns of the report the output form can show.</summary>
        public DataTable GetReportColumns()
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>The values the output form can be filtered by.</summary>
        public DataTable GetFilterData()
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>
        /// The result of the output form; written to <paramref name="outputStream"/> when one is given.
        /// </summary>
        public DataSet GetResult(Stream outputStream)
        {
            throw new System.NotSupportedException(NOT_KNOWN);
        }

        /// <summary>The values the output form can be filtered by, read in the background work <paramref name="bgHandler"/>.</summary>
        public DataTable GetFilterData(Allabex.Core.Multithreading.IBackgroundHandler bgHandler)
        {
            return GetFilterData();
        }

        /// <summary>The result of the output form (see <see cref="GetResult(Stream)"/>), built in the background work <paramref name="bgHandler"/>.</summary>
        public DataSet GetResult(Allabex.Core.Multithreading.IBackgroundHandler bgHandler, Stream outputStream)
        {
            return GetResult(outputStream);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
