namespace Allabex.SetupSrv.DbUpdate.Lib.Models
{
    /// <summary>
    /// A drive, folder or file on the database server.
    /// </summary>
    public class DbDirectory
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public bool IsFolder { get; set; }
    }
}
