using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// Signs in the user a job works as, where no one logged in (the scheduled jobs), and opens the external databases of the user.
    /// </summary>
    public class SvodAuthenticationModel
    {
        public SvodAuthenticationModel()
        {
        }

        /// <summary>The model of the user connected to <paramref name="dataSource"/>.</summary>
        public SvodAuthenticationModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        /// <summary>The data source the user is connected to.</summary>
        public DataSource DataSource { get; set; }

        /// <summary>
        /// Opens anew the external databases of <see cref="DataSource"/> for the current user (<see cref="SvodApplication.CurrentUser"/>):
        /// his external data sources and his links there.
        /// </summary>
        public void InitExternalDataSources(IBackgroundHandler bgHandler)
        {
            var user = SvodApplication.CurrentUser;
            user.ClearExternalDataSourceCache();
            user.UserLinksInExternalDataBases.Clear();
            foreach (var source in SvodDataSourcesMap.GetExternalSourcesAsync(DataSource).GetAwaiter().GetResult().Sources)
            {
                user.ExternalDataSources.Add(source);
                user.UserLinksInExternalDataBases[source.Id] = user.GetUserLink(source);
            }
        }

        /// <summary>
        /// Makes the user connected to <paramref name="dataSource"/> the current user (<see cref="SvodApplication.CurrentUser"/>):
        /// his link there, with the data source as the one he logged in to.
        /// </summary>
        public static void SetUserOptions(IBackgroundHandler bgHandler, DataSource dataSource)
        {
            SvodApplication.CurrentUser = new SvodCurrentUser
            {
                UserLink = LoadDataModel.GetUserLink(bgHandler, new LoadDataContext(dataSource)),
                OriginalDataSource = dataSource
            };
        }
    }
}
