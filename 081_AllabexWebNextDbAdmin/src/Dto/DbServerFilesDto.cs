/*
 * Rows describing database files by path, name and number; size is a string that starts as "0"
 * until it is set.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;

    public class GetDbFilesInfoRowDto
    {
        public string path;
        public string name;
        public int num;
        public string size = "0";
    }

    public class GetDbFilesInfoDto
    {
        public List<GetDbFilesInfoRowDto> rows;
    }
}
