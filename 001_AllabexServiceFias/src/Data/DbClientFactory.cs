namespace Allabex.ServiceFias.Data;

/// <summary>
/// Opens database clients for the loader.
/// </summary>
public class DbClientFactory
{
    public DbClient Get(string connectionString)
    {
        return DataProvider.GetDbClient(connectionString);
    }
}
