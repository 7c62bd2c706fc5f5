/*
 * Reads image metadata for a list of link numbers from the database. The public method obtains a
 * client from the factory and disposes it when done. The private method first stages the links
 * under a freshly generated RID parameter. It then runs the dbo.ImagesDataList procedure and maps
 * each row to ImageData. Last, it removes the staged links, even when reading fails.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.DomainObjects.Images
{
    public class ImagesAdapter : DbCommandAdapter
    {
        private readonly KsDbClientFactory m_ksDbClientFactory;

        public ImagesAdapter(IAdapterContext context,
                             HtmlReportAdapter htmlReportAdapter,
                             SettingsAdapter settingsAdapter,
                             ObjSettingsAdapter objSettingsAdapter,
                             BaseDataAdapter baseDataAdapter,
                             KsDbClientFactory ksDbClientFactory)
            : base(context, htmlReportAdapter, settingsAdapter, objSettingsAdapter, baseDataAdapter, ksDbClientFactory)
        {
            m_ksDbClientFactory = ksDbClientFactory;
        }

        /// <summary>
        /// The List returned by the private overload becomes an ObjectResult through an implicit
        /// conversion. The client is disposed in finally, so it is released whether the query
        /// succeeds, throws or is cancelled.
        /// </summary>
        public async Task<ObjectResult<List<ImageData>>> GetImagesDataAsync(CommandArguments arguments, List<int> imagesLinks, CancellationToken cancellationToken)
        {
            var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            try
            {
                var imagesData = await GetImagesDataAsync(client, imagesLinks).ConfigureAwait(false);
                return imagesData;
            }
            finally
            {
                client?.Dispose();
            }
        }

        private async Task<List<ImageData>> GetImagesDataAsync(KsDbClientAsync client, List<int> imagesLinks)
        {
            // Clearing first keeps parameters left on this client by earlier commands out of the
            // procedure call.
            client.ClearParameters();
            // The same parameter object goes to both the insert and the delete, so cleanup targets
            // the value generated for this call.
            var pRid = client.AddParameter("RID", Guid.NewGuid());
            try
            {
                await InsertSysLinksAsync(client, pRid, imagesLinks).ConfigureAwait(false);
                var dataReader = await client.ExecuteDataReaderSpAsync("dbo.ImagesDataList");
                var images = new List<ImageData>();
                await using (dataReader)
                {
                    while (await dataReader.ReadAsync(client.CancellationToken).ConfigureAwait(false))
                    {
                        // Each column is cast directly, so a database NULL in any of these columns
                        // throws InvalidCastException and ends the read.
                        var image = new ImageData
                        {
                            Images = (int) dataReader["link_self"],
                            Link = (int) dataReader["link"],
                            RowID = (Guid) dataReader["row_id"],
                            Path = (string) dataReader["path"],
                            FileName = (string) dataReader["filename"],
                            Date = (DateTime) dataReader["date"]
                        };

                        images.Add(image);
                    }
                }

                return images;
            }
            finally
            {
                // Runs in finally, so staged links are deleted even if the procedure or a cast
                // throws. Parameters are cleared only after it, because the delete still needs the
                // RID parameter.
                await DeleteSysLinksAsync(client, pRid).ConfigureAwait(false);
                client.ClearParameters();
            }
        }
    }
}
