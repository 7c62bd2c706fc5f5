using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types
{
    /// <summary>
    /// A data type as stored (database type) and as read on the client (.NET type).
    /// </summary>
    public interface IDataType
    {
        DbTypes DbType { get; }

        Type ClientType { get; }
    }
}
