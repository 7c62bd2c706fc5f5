using System;
using Allabex.SMU.Utils.DBF.Export.ExportAsAttributes;
using Allabex.SMU.Utils.DBF.Export.Writers;
using Allabex.SMU.Utils.DBF.Export.Writers.ComplexWriters;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes.ComplexExporters
{
    /// <summary>
    /// Passed to <see cref="ExportToDBF"/>'s constructor in place of a <see cref="Type"/> to form an array of same-content objects.
    /// </summary>
    public class ExportByContentArrayAttribute : ExportToDBFAttributeBase
    {
        private byte _startFrom;
        private byte _end;
        private string _variableName;
        private Type _containedType;

        public ExportByContentArrayAttribute(byte startFrom, byte end, string variableName, Type containnedType)
        {
            _startFrom = startFrom;
            _end = end;
            _variableName = variableName;
            _containedType = containnedType;
        }

        public override IWriter GetWriter()
        {
            // The start and end indexes are passed to ArrayWriter as given, with no check that
            // start does not exceed end.
            return new ArrayWriter(_variableName, _startFrom, _end, new ContentWriter(_containedType))
;
        }
    }
}
