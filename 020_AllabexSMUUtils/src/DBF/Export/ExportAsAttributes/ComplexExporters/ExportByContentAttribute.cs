using System;
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.ComplexExporters
{
    /// <summary>
    /// Passed to <see cref="ExportToDBF"/>'s constructor in place of a <see cref="Type"/> to specify how the data must be exported.
    /// </summary>
    public class ExportByContentAttribute : ExportToDBFAttributeBase
    {
        private Type _contentType;

        public ExportByContentAttribute(Type contentType)
        {
            _contentType = contentType;
        }

        public override IWriter GetWriter()
        {
            // A new ContentWriter re-reads the attributes of the content type on every GetWriter
            // call.
            return new ContentWriter(_contentType);
        }
    }
}
