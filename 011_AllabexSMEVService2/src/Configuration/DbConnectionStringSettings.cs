namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Подключение к БД: имя, тип БД (описание значения DataSourceTypes: "MSSQL", "PostgreSQL", ...) и
/// строка подключения.
/// </summary>
public class DbConnectionStringSettings
{
    public string Name { get; set; }
    public string DbType { get; set; }
    public string ConnectionString { get; set; }
}
