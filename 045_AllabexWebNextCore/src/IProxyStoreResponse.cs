namespace Allabex.WebNext.Core;

/// <summary>
/// Утилитарный интерфейс для взаимодействия с proxy.store Ext.JS
/// </summary>
/// <typeparam name="TError">Тип для передачи ошибки</typeparam>
public interface IProxyStoreResponse<TError>
{
    /// <summary>
    /// The lowercase member names match the fields the Ext.JS proxy reader expects: success,
    /// message and, in the two-type form, data.
    /// </summary>
    TError message { get; set; }
    bool success { get; set; }
}

/// <summary>
/// Утилитарный интерфейс для взаимодействия с proxy.store Ext.JS
/// </summary>
/// <typeparam name="TData">Тип для передачи данных</typeparam>
/// <typeparam name="TError">Тип для передачи ошибки</typeparam>
public interface IProxyStoreResponse<TData, TError>
{
    /// <summary>
    /// data carries the payload; when success is false, message carries the error of type TError.
    /// </summary>
    TData data { get; set; }
    TError message { get; set; }
    bool success { get; set; }
}
