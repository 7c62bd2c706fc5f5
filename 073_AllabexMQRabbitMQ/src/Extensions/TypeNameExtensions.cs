namespace Allabex.MQ.RabbitMQ.Extensions;

/// <summary>
/// Имя типа для свойства Type сообщения
/// </summary>
internal static class TypeNameExtensions
{
    /// <summary>
    /// Полное имя типа с простым именем сборки, например "System.String, System.Private.CoreLib"
    /// </summary>
    internal static string GetFullTypeNameWithAssemblyName(this Type type)
        => $"{type.FullName}, {type.Assembly.GetName().Name}";
}
