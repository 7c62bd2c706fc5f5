/*
 * Builds a news record from a database row. Each column is copied only if it exists, and for typed
 * fields only if it holds the expected type, so missing or null values leave the defaults. The
 * stored news text is HTML: when it contains body elements, only their inner HTML is kept.
 * Attachments start as an empty list that this constructor does not fill.
 */
using Allabex.Smeta.Utils.Html.HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Новость
    /// </summary>
    [Serializable]
    public class NewsItem
    {
        /// <summary>
        /// Ссылка новости
        /// </summary>
        public int NewsLink { get; set; }
        /// <summary>
        /// Заголовок новости
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Основной текст новости
        /// </summary>
        public string Head { get; set; }
        /// <summary>
        /// Содержимое новости
        /// </summary>
        public string Body { get; set; }
        /// <summary>
        /// Важная новость
        /// </summary>
        public bool IsImportant { get; set; }
        /// <summary>
        /// Актуальная
        /// </summary>
        public bool IsActual { get; set; }
        /// <summary>
        /// Устарела
        /// </summary>
        public bool IsOld { get; set; }
        /// <summary>
        /// Системная
        /// </summary>
        public bool IsSystem { get; set; }
        /// <summary>
        /// Список вложений
        /// </summary>
        public List<NewsAttachmentItem> Attachments { get; set; }

        public NewsItem()
        {
        }

        /// <summary>
        /// Создание записи о новости
        /// </summary>
        /// <param name="dataRow"></param>
        public NewsItem(DataRow dataRow)
        {
            // The list is created first, so callers get a non-null collection even though no
            // attachments are read here. The parameterless constructor leaves it null.
            this.Attachments = new List<NewsAttachmentItem>();
            var columns = dataRow.Table.Columns;
            // The type check skips DBNull and values of other types, leaving NewsLink at 0 instead
            // of throwing InvalidCastException.
            if (columns.Contains("link_news") && dataRow["link_news"] is int)
            {
                this.NewsLink = (int)dataRow["link_news"];
            }
            if (columns.Contains("name"))
            {
                // ToString turns DBNull into an empty string, so Name is not null whenever the
                // column exists.
                this.Name = dataRow["name"].ToString();
            }
            if (columns.Contains("news"))
            {
                this.Body = dataRow["news"].ToString();
                if(!string.IsNullOrEmpty(this.Body))
                {
                    // Text such as "<html><body><p>Hi</p></body></html>" becomes "<p>Hi</p>". If
                    // no body node is found, SelectNodes returns null and the text stays as read.
                    var doc = new HtmlDocument();
                    doc.LoadHtml(this.Body);
                    var nodes = doc.DocumentNode.SelectNodes("//body");
                    if (nodes != null && nodes.Count > 0)
                    {
                        var sb = new StringBuilder();
                        // Several body nodes are joined in document order.
                        foreach (var node in nodes)
                        {
                            sb.Append(node.InnerHtml);
                        }
                        this.Body = sb.ToString();
                    }
                }                
            }
            if (columns.Contains("is_important") && dataRow["is_important"] is bool)
            {
                this.IsImportant = (bool)dataRow["is_important"];
            }
            if (columns.Contains("is_old") && dataRow["is_old"] is bool)
            {
                this.IsOld = (bool)dataRow["is_old"];
            }
            if (columns.Contains("is_system") && dataRow["is_system"] is bool)
            {
                this.IsSystem = (bool)dataRow["is_system"];
            }
        }
    }
}
