namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// The data access of Oracle servers, which the applications that work with Oracle register
    /// with <see cref="DataProvider.RegisterDataAccess{TDataAccess}"/>.
    /// </summary>
    public class OracleSystemAccess
    {
    }
}
