using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;

namespace Allabex.Meta.DomainControllers.Images
{
    /// <summary>
    /// The model of the images list on one data source; <see cref="Adapter"/> reads and writes the
    /// images of the applications.
    /// </summary>
    public class SimpleImagesListModel
    {
        public SimpleImagesListModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; }

        public MsuEodImagesAdapter Adapter => MsuEodImagesAdapter.Instanse;
    }
}
