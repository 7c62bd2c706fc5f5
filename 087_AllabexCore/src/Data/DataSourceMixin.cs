using System.Text;
using Allabex.DbClient;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Helpers of data sources.
    /// </summary>
    public static class DataSourceMixin
    {
#if !NETFRAMEWORK
        static DataSourceMixin()
        {
            // .NET has only the Unicode encodings built in; Windows-1251 comes from this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
#endif

        /// <summary>
        /// Encoding of the text the server signs and checks signatures over: Windows-1251 for SQL
        /// Server (its varchar text), UTF-8 for the other servers.
        /// </summary>
        public static Encoding GetSigningEncoding(this DataSource dataSource)
        {
            return dataSource?.DataSourceType == DataSourceTypes.SqlServer ? Encoding.GetEncoding(1251) : Encoding.UTF8;
        }
    }
}
