/// <summary>Файлы на отправку - ключ: имя файла, значение: размер</summary>
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Collections.Generic;

    /// <summary>
    /// Key is the file name and value the size, for example "db.mdf" with 1048576.
    /// </summary>
    public class CopyDbFilesDto : Dictionary<string, long> { }    
}
