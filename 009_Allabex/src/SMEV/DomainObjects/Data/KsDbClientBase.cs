using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Allabex.DbClient;
using Allabex.Utilities;

namespace Allabex.SMEV.DomainObjects.Data;

/// <summary>
/// Базовый класс для работы с хранилищем данных
/// </summary>
public abstract class KsDbClientBase : DisposableObject
{
    /// <summary>
    /// Настройка соединения
    /// </summary>
    public ConnectionSettings ConnectionSettings { get; }

    /// <summary>
    /// Сервис для работы с параметрами хранимых процедур
    /// </summary>
    public DbAccess DbAccess { get; }

    /// <summary>
    /// Тип используемого хранилища
    /// </summary>
    public DataSourceTypes DataSourceType => ConnectionSettings.DataSourceType;

    /// <summary>
    /// Подключение
    /// </summary>
    public DbConnection Connection { get; protected set; }

    /// <summary>
    /// Параметры для хранимых процедур или параметризированных запросов
    /// </summary>
    public List<DbParameter> Parameters { get; } = new List<DbParameter>();

    /// <summary>
    /// Базовый класс для работы с хранилищем данных
    /// </summary>
    /// <param name="connectionSettings">Настройка подключения к хранилищу данных</param>
    /// <param name="dbAccessProvider">Провадер для создания параметров хранимых процедур</param>
    protected KsDbClientBase(ConnectionSettings connectionSettings, DbAccessProvider dbAccessProvider)
    {
        ConnectionSettings = connectionSettings;
        // DbAccess is resolved only once here, so it matches the data source type the settings had
        // at construction.
        DbAccess = dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType);
    }

    /// <summary>
    /// Добавление dbo. к имени процедуры если его нет
    /// </summary>
    /// <param name="procName">Имя процедуры</param>
    public static void FixProcName(ref string procName)
    {
        // The prefix check ignores case, so "DBO.Proc" is kept as is and "Proc" becomes
        // "dbo.Proc". A name with another schema, such as "sales.Proc", becomes "dbo.sales.Proc".
        // A null name throws here.
        if (!procName.StartsWith("dbo.", System.StringComparison.OrdinalIgnoreCase))
        {
            procName = $"dbo.{procName}";
        }
    }

    /// <summary>
    /// Создать входной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">Имя входного параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <returns>Входной параметр</returns>
    private DbParameter CreateParameter(string name, object value)
    {
        return DbAccess.CreateParameter(name, value);
    }

    /// <summary>
    /// Создать выходной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">Имя выходного параметра</param>
    /// <param name="direction">Направление параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <returns>Выходной параметр</returns>
    private DbParameter CreateParameter(string name, ParameterDirection direction, object value)
    {
        return DbAccess.CreateParameter(name, direction, value, null);
    }

    /// <summary>
    /// Добавить параметры для хранимой процедуры
    /// </summary>
    /// <param name="parameters">Параметры</param>
    public void AddParameters(Dictionary<string, object> parameters)
    {
        // A null or empty dictionary adds nothing. Each key becomes an input parameter in the
        // dictionary's enumeration order.
        if (parameters == null || parameters.Count == 0) return;
        foreach (var param in parameters)
        {
            AddParameter(param.Key, param.Value);
        }
    }

    /// <summary>
    /// Добавить входной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">Имя входного параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <param name="parameterPlaceholderName">Заполнитель для параметра имеющего переменное название в хранимой процедуре</param>
    /// <returns>Входной параметр</returns>
    public DbParameter AddParameter(string name, object value, out string parameterPlaceholderName)
    {
        var parameter = AddParameter(name, value);
        // The placeholder is built from the name stored on the created parameter, so it reflects
        // any change DbAccess made to the name passed in.
        parameterPlaceholderName = GetParameterPlaceholder(parameter);
        return parameter;
    }

    /// <summary>
    /// Добавить входной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">Имя входного параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <returns>Входной параметр</returns>
    public DbParameter AddParameter(string name, object value)
    {
        var parameter = CreateParameter(name, value);
        // Parameters accumulate across calls until ClearParameters is called, and no name is
        // checked for duplicates, so the same name can be added twice.
        Parameters.Add(parameter);
        return parameter;
    }

    /// <summary>
    /// Добавить выходной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">>Имя выходного параметра</param>
    /// <param name="direction">Направление параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <param name="parameterPlaceholderName">Заполнитель для параметра имеющего переменное название в хранимой процедуре</param>
    /// <returns>Выходной параметр</returns>
    public DbParameter AddParameter(string name, ParameterDirection direction, object value, out string parameterPlaceholderName)
    {
        var parameter = AddParameter(name, direction, value);
        parameterPlaceholderName = GetParameterPlaceholder(parameter);
        return parameter;
    }

    /// <summary>
    /// Добавить выходной параметр для хранимой процедуры
    /// </summary>
    /// <param name="name">>Имя выходного параметра</param>
    /// <param name="direction">Направление параметра</param>
    /// <param name="value">Значение параметра</param>
    /// <returns>Выходной параметр</returns>
    public DbParameter AddParameter(string name, ParameterDirection direction, object value)
    {
        var parameter = CreateParameter(name, direction, value);
        Parameters.Add(parameter);
        return parameter;
    }

    /// <summary>
    /// Очистить параметры
    /// </summary>
    public void ClearParameters()
    {
        Parameters.Clear();
    }

    /// <summary>
    /// Получить заполнитель для параметра имеющего переменное название в хранимой процедуре
    /// </summary>
    /// <param name="parameter">Параметр</param>
    /// <returns>Заполнитель для в хранимой процедуре</returns>
    public string GetParameterPlaceholder(DbParameter parameter)
    {
        return GetParameterPlaceholder(parameter.ParameterName);
    }

    /// <summary>
    /// Получить заполнитель для параметра имеющего переменное название в хранимой процедуре
    /// </summary>
    /// <param name="parameterName">Имя параметра</param>
    /// <returns>Заполнитель для в хранимой процедуре</returns>
    public string GetParameterPlaceholder(string parameterName)
    {
        return DbAccess.GetParameterPlaceholder(parameterName);
    }

    /// <summary>
    /// Получить текст запроса в зависимости от типа используемого хранилища
    /// </summary>
    /// <param name="msSqlText">Текст запроса для MSSQL</param>
    /// <param name="postgreSqlText">Текст запроса для PostgreSql</param>
    public string GetCommandText(string msSqlText, string postgreSqlText)
    {
        switch (DataSourceType)
        {
            case DataSourceTypes.MsSql:
                return msSqlText;

            case DataSourceTypes.PostgreSql:
                return postgreSqlText;

            default:
                // Any data source type other than MsSql or PostgreSql throws, whichever texts were
                // passed.
                throw KsDbClientExtensions.NotSupportedException(DataSourceType);
        }
    }

    /// <summary>
    /// Закрыть соединение
    /// если соединение не установлено, то ничего не делает
    /// </summary>
    public void CloseConnection()
    {
        if (Connection is null)
            return;

        Connection.Close();
        Connection.Dispose();
        // Setting the connection to null makes a second CloseConnection, or repeated disposal,
        // return early instead of closing an already disposed connection.
        Connection = null;
    }

    /// <summary>
    /// Очистка управляемых ресурсов
    /// </summary>
    protected override void CleanUpManagedResources()
    {
        // The finally block makes sure base cleanup still runs if closing or disposing the
        // connection throws.
        try
        {
            // Parameters are cleared before the connection is closed. ClearParameters only empties
            // the list, so it does not touch the connection.
            ClearParameters();
            CloseConnection();
        }
        finally
        {
            base.CleanUpManagedResources();
        }
    }

    /// <summary>
    /// Деструктор
    /// </summary>
    ~KsDbClientBase()
    {
        // Passes false to mark that the call comes from finalization rather than from an explicit
        // Dispose; the base class decides what cleanup runs in that case.
        Dispose(false);
    }
}
