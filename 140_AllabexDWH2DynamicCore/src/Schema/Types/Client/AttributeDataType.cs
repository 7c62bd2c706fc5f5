using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// Type of an attribute: its database type, the .NET type its values have on the client and the
    /// type an expression computes with.
    /// </summary>
    [Serializable]
    public abstract class AttributeDataType : IDataType
    {
        protected AttributeDataType(DbTypes dbType, Type clientType, Type displayType)
        {
            DbType = dbType;
            ClientType = clientType;
            DisplayType = displayType;
        }

        public DbTypes DbType { get; }

        public Type ClientType { get; }

        public Type DisplayType { get; }
    }
}
