/*
 * Fetches image data for a list of image links by calling ImagesAdapter through a proxy, using
 * command arguments built from the model's DataSource.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.DbClient.Interfaces;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.SMEV.DomainObjects.Images;

namespace Allabex.SMEV.DomainModels.Models
{
    public class ImagesModel : BaseModel
    {
        private readonly IProxy<ImagesAdapter> m_imagesProxy;
        public ImagesModel(BaseModelDeps baseModelDeps, IProxy<ImagesAdapter> imagesProxy) : base(baseModelDeps)
        {
            m_imagesProxy = imagesProxy;
        }

        /// <summary>
        /// The cancellation token goes both to the adapter call and to the proxy's ExecuteAsync.
        /// </summary>
        public async Task<List<ImageData>> GetImagesDataAsync(List<int> imagesLinks, CancellationToken cancellationToken)
        {
            CommandArguments arguments = DataSource.CreateCommandArguments();

            var result = await m_imagesProxy.ExecuteAsync(a => a.GetImagesDataAsync(arguments, imagesLinks, cancellationToken), cancellationToken).ConfigureAwait(false);
            return result;
        }
    }
}
