using System;
using System.Data;
using Allabex.SMU.Utils.DBF.Export.Writers;

namespace Allabex.SMU.Utils.DBF.Export.ExportAsAttributes
{
    /// <summary>
    /// A class to inherit from to make automatic <see cref="IWriter"/>-DataObject maps
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class ExportToDBFAttributeBase : Attribute
    {
        public abstract IWriter GetWriter();
    }
}
