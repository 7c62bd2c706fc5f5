using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// What a database command runs with: the connection settings of the user's database and the
    /// command's own arguments. The settings object is shared, not copied, so a change made
    /// through the arguments is seen by every holder of the same settings.
    /// </summary>
    public class CommandArguments : IDbSessionContext
    {
        public CommandArguments(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// Arguments for a command on the data source's connection.
        /// </summary>
        public CommandArguments(DataSource dataSource) : this(dataSource?.ConnectionSettings)
        {
            DataSource = dataSource;
        }

        /// <summary>
        /// A copy of the arguments on a copy of the connection settings and the same data source; the
        /// settings and the list of arguments are copied, so changing them leaves the original as it was.
        /// </summary>
        public CommandArguments(CommandArguments arguments) : this((ConnectionSettings)arguments.ConnectionSettings?.Clone())
        {
            DataSource = arguments.DataSource;
            Arguments = arguments.Arguments == null ? null : (object[])arguments.Arguments.Clone();
            CachingAttributes = arguments.CachingAttributes;
            m_argumentNames.AddRange(arguments.m_argumentNames);
        }

        /// <summary>
        /// A copy of the arguments, as the copy constructor makes it.
        /// </summary>
        public object Clone() => new CommandArguments(this);

        /// <summary>
        /// The argument at the position.
        /// </summary>
        public object this[int index] => Arguments[index];

        /// <summary>
        /// How many arguments the command has.
        /// </summary>
        public int Length => Arguments?.Length ?? 0;

        /// <summary>
        /// Kind of server the command runs on.
        /// </summary>
        public DataSourceTypes DataSourceType => ConnectionSettings?.DataSourceType ?? DataSourceTypes.None;

        /// <summary>
        /// Client application the command runs for.
        /// </summary>
        public System.Guid ClientAppId => ConnectionSettings?.ClientAppId ?? System.Guid.Empty;

        /// <summary>
        /// Culture of the user the command runs for.
        /// </summary>
        public string CultureName => ConnectionSettings?.CultureName;

        /// <summary>
        /// Database account the command runs under.
        /// </summary>
        public string UserName => ConnectionSettings?.UserName;

        /// <summary>
        /// Points the arguments at other connection settings; a licensing mode, when given, is set
        /// on them.
        /// </summary>
        public void SetConnectionSettings(ConnectionSettings connectionSettings, LicensingMode? licensingMode = null)
        {
            ConnectionSettings = connectionSettings;
            if (licensingMode.HasValue && connectionSettings != null)
                connectionSettings.LicensingMode = licensingMode.Value;
        }

        /// <summary>
        /// Arguments for a command on the connection, taking its licence in the given mode.
        /// </summary>
        public CommandArguments(ConnectionSettings connectionSettings, DataSource dataSource, LicensingMode licensingMode) : this(connectionSettings)
        {
            DataSource = dataSource;
            ConnectionSettings.LicensingMode = licensingMode;
        }

        /// <summary>
        /// The data source the command runs on, when the arguments were made from one.
        /// </summary>
        public DataSource DataSource { get; set; }

        /// <summary>
        /// Settings of the connection the command runs on.
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; set; }

        /// <summary>
        /// Arguments of the command, in the order the command expects them.
        /// </summary>
        public object[] Arguments { get; set; }

        /// <summary>
        /// Id of the cancellation token of the long command the arguments belong to (empty when none).
        /// </summary>
        public System.Guid CancelToken { get; set; }

        /// <summary>
        /// The caller keeps a copy read at <see cref="ModificationTime"/>: the command tells whether
        /// the data have changed since then (IsNotModified) instead of reading them again.
        /// </summary>
        public bool NeedVerification { get; set; }

        /// <summary>
        /// When the caller's copy was read (with <see cref="NeedVerification"/>).
        /// </summary>
        public System.DateTime ModificationTime { get; set; }

        /// <summary>
        /// Runs the command without taking a licence: licensing is turned off on the connection
        /// settings.
        /// </summary>
        public void DisableLicensing()
        {
            ConnectionSettings.DisableLicensing();
        }

        /// <summary>
        /// How the command's result is cached; null when it is not.
        /// </summary>
        public CachingAttributes CachingAttributes { get; set; }

        /// <summary>
        /// Sets how the command's result is cached.
        /// </summary>
        public void AddCacheAttributes(CachingAttributes cachingAttributes)
        {
            CachingAttributes = cachingAttributes;
        }

        private readonly System.Collections.Generic.List<string> m_argumentNames = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Appends an argument without a name.
        /// </summary>
        public void Add(object value)
        {
            Add(null, value);
        }

        /// <summary>
        /// Appends a named argument; the command finds it by name or position.
        /// </summary>
        public void Add(string name, object value)
        {
            var arguments = Arguments ?? new object[0];
            System.Array.Resize(ref arguments, arguments.Length + 1);
            arguments[arguments.Length - 1] = value;
            Arguments = arguments;
            while (m_argumentNames.Count < arguments.Length - 1)
                m_argumentNames.Add(null);
            m_argumentNames.Add(name);
        }

        /// <summary>
        /// The value of the argument added with the name; false when there is none.
        /// </summary>
        public bool TryGetArgument(string name, out object value)
        {
            var index = m_argumentNames.IndexOf(name);
            value = index >= 0 && Arguments != null && index < Arguments.Length ? Arguments[index] : null;
            return index >= 0;
        }

        public override string ToString()
        {
            return Arguments == null ? "()" : "(" + string.Join(", ", System.Array.ConvertAll(Arguments, a => a == null ? "null" : a.ToString())) + ")";
        }
    }
}
