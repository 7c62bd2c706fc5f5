using System;
using System.Data;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Вложение к новости
    /// </summary>
    [Serializable]
    public class NewsAttachmentItem
    {
        /// <summary>
        /// Ссылка файла
        /// </summary>
        public int FileLink { get; set; }
        /// <summary>
        /// Имя файла
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Описание файла
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// Размер файла
        /// </summary>
        public int Size { get; set; }

        public NewsAttachmentItem()
        {
        }

        /// <summary>
        /// Создание вложения из DataRow
        /// </summary>
        /// <param name="dataRow"></param>
        public NewsAttachmentItem(DataRow dataRow)
        {
            // Each column is optional and missing or non-int values leave the defaults, so partial
            // result sets are accepted.
            var columns = dataRow.Table.Columns;
            if (columns.Contains("link_file") && dataRow["link_file"] is int)
            {
                this.FileLink = (int)dataRow["link_file"];
            }
            if (columns.Contains("name"))
            {
                // ToString turns a DBNull into an empty string, so Name and Comment are never null
                // after this constructor.
                this.Name = dataRow["name"].ToString();
            }
            if (columns.Contains("comment"))
            {
                this.Comment = dataRow["comment"].ToString();
            }
            if (columns.Contains("size") && dataRow["size"] is int)
            {
                this.Size = (int)dataRow["size"];
            }
        }
    }
}
