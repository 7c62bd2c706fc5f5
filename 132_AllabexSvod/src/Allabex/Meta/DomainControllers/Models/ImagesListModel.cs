using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Meta.Images;

namespace Allabex.Meta.DomainControllers.Models
{
    /// <summary>
    /// The documents (images) of the documents storage, as the screens and tasks that take files from it see them.
    /// </summary>
    public static class ImagesListModel
    {
        /// <summary>
        /// Readies the loader of the documents storage <paramref name="dataSource"/> is set up for: reads its settings and
        /// makes its loader once (<see cref="FileLoader.Get"/>, which also sets the folder of the documents taken from the
        /// storage); a storage that is not set up, or whose loader is not part of this client, fails here.
        /// </summary>
        public static void Initialize(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            FileLoader.Get(dataSource);
        }
    }
}
