namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Список подключений к БД.
/// </summary>
public class DbConnectionSettings : List<DbConnectionStringSettings>
{
    /// <summary>
    /// Подключение по имени (без учета регистра); null, если такого нет.
    /// </summary>
    public DbConnectionStringSettings GetConnectionString(string name)
    {
        return this.FirstOrDefault(settings => string.Equals(settings.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
