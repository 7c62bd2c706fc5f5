/*
 * Request on a tree node naming a database, a string-to-string file map, a backup path and a flag
 * to delete the temporary file.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;

    public class DbListCopyDbRequestDto : DbListNodeBranchDataRequestDto
    {        
        public string dbName { get; set; }

        public bool deleteTempFile { get; set; }

        public Dictionary<string, string> files { get; set; }
                    
        public string backupFilePath { get; set; }
    }
}
