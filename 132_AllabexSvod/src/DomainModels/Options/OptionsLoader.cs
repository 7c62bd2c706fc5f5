namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// Загрузчик настроек: loads the user's and the global settings for the screens (its loading
    /// methods come with the screens that call them).
    /// </summary>
    public class OptionsLoader
    {
        /// <summary>The property of an option's settings object that holds its value.</summary>
        private const string VALUE_PROPERTY = "CHAR_VALUE";

        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;

        public OptionsLoader()
            : this(new Allabex.DbClient.DbAccessProvider())
        {
        }

        public OptionsLoader(Allabex.DbClient.DbAccessProvider dbAccessProvider)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The common values (of all users) of the options <paramref name="codes"/>, each read from
        /// the settings object of its code (dbo.get_val).
        /// </summary>
        public async Task<Allabex.Svod.Utils.Structures.Options.SvodOptions> GetOptionsAsync(Allabex.Core.Data.DataSource dataSource, params string[] codes)
        {
            var adapter = new Allabex.Core.DomainObjects.Adapters.SettingsAdapter(new Allabex.Core.DomainObjects.Adapters.AdapterContext(dataSource, m_dbAccessProvider));
            var options = new Allabex.Svod.Utils.Structures.Options.SvodOptions();
            foreach (var code in codes)
                options[code] = await adapter.GetValueAsync(new Allabex.Core.Data.CommandArguments(dataSource), code, VALUE_PROPERTY).ConfigureAwait(false);
            return options;
        }
    }
}
