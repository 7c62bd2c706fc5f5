using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentErrors;

namespace Allabex.Core.EOD.DomainObjects
{
    /// <summary>
    /// An electronic document of the exchange: its data set (which refers back to the document,
    /// see <see cref="DataSetPropDocSetRef"/>), format, dictionaries and the errors found in it.
    /// </summary>
    public class EODDocument : IRelationalOutcomeSet
    {
        private DataSet m_data;

        public EODDocument()
        {
            Errors = new List<TransformError>();
            Format = new EODFormat();
        }

        public List<IRelationalOutcomeSet> List { get; set; }

        public string ID { get; set; }

        public string ProtocolID { get; set; }

        /// <summary>
        /// The data of the document; a data set set here gets a reference to the document.
        /// </summary>
        public DataSet Data
        {
            get { return m_data; }
            set
            {
                m_data = value;
                if (m_data != null)
                    m_data.ExtendedProperties[typeof(DataSetPropDocSetRef).Name] = new DataSetPropDocSetRef(this);
            }
        }

        public bool IsIncomplete { get; set; }

        public int IntId { get; set; }

        public Dictionary<string, object> Property { get; set; }

        public string DictInitTableName { get; set; }

        public DataSet Protocol { get; set; }

        public List<DataTable> Dictionaries { get; set; }

        public bool IsArchive { get; set; }

        public string ExportType { get; set; }

        public DataTable ExportInfo { get; set; }

        public EODFormat Format { get; set; }

        public List<TransformError> Errors { get; private set; }

        /// <summary>
        /// A document of the same class with the same properties and a copy of the data.
        /// </summary>
        public virtual IRelationalOutcomeSet Copy()
        {
            var copy = (EODDocument)MemberwiseClone();
            copy.Errors = new List<TransformError>(Errors);
            copy.Data = Data == null ? null : Data.Copy();
            return copy;
        }

        public virtual IRelationalOutcomeSet Clone()
        {
            var clone = (EODDocument)MemberwiseClone();
            clone.Errors = new List<TransformError>();
            clone.Data = Data == null ? null : Data.Clone();
            return clone;
        }
    }
}
