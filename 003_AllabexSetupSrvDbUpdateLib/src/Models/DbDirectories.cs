using System.Collections.Generic;

namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// A listing of drives, folders or files on the database server.
    /// </summary>
    public class DbDirectories : List<DbDirectory>
    {
    }
}
