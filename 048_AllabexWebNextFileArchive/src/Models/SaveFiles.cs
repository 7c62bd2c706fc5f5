namespace Allabex.WebNext.FileArchive.Models
{
    /// <summary>
    /// Информация о файле для сохранения в архив
    /// </summary>
    public class SaveFiles
    {
        /// <summary>
        /// Полное имя файла (с путем к файлу)
        /// </summary>
        public string name;
        /// <summary>
        /// Ид документа, к которому относится файл
        /// </summary>
        public string uuid;
    }
}
