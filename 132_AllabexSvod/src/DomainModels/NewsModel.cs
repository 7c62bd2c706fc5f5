using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the news screen: reads the files attached to the news (dbo.news_file_get).
    /// </summary>
    public class NewsModel : ISimpleModel, ISvodStaticModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The news of which user the model works on.</summary>
        public Allabex.Svod.DomainObjects.ModelIdentifiers.News.NewsIdentifier NewsIdentifier { get; private set; }

        public void Initialize(DataSource dataSource, IOutcomeIdentifier identifier)
        {
            DataSource = dataSource;
            NewsIdentifier = (Allabex.Svod.DomainObjects.ModelIdentifiers.News.NewsIdentifier)identifier;
        }

        /// <summary>Whether there are current news for the user (dbo.news_check).</summary>
        public bool CheckNews()
        {
            return CheckNewsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Whether there are current news for the user of the identifier, the operative news left out
        /// when it checks on them (dbo.news_check).
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CheckNewsAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            var table = await new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.news_check",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_user_link", NewsIdentifier.UserLink.ToString() },
                    { "v_check_operative", NewsIdentifier.CheckOperative ? "1" : "0" }
                }
            }, cancellationToken, true).ConfigureAwait(false);
            return table.Rows.Count > 0 && Convert.ToInt32(table.Rows[0]["news_count"]) > 0;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }

        /// <summary>Marks the news changed as (not) actual.</summary>
        public void SetActualNews(object changes)
        {
            throw new NotSupportedException("Состав изменений актуальности новостей не известен.");
        }

        /// <summary>The data of the file of the link attached to the news of the link (null: none).</summary>
        public byte[] GetFileData(int newsLink, int fileLink)
        {
            var table = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.news_file_get",
                StoredProcedureStringParams = new SerializableDictionary<string, string>
                {
                    { "v_news_link", newsLink.ToString() },
                    { "v_file_link", fileLink.ToString() }
                }
            }, default, true).GetAwaiter().GetResult();
            return table.Rows.Count == 0 ? null : table.Rows[0]["file_data"] as byte[];
        }
    }
}
