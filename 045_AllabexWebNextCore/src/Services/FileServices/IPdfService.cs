namespace Allabex.WebNext.Core.Services.FileServices;
/// <summary>
/// Try pattern: when the result is false, resaveFullFilePath must not be used.
/// </summary>
public interface IPdfService
{
    /// <summary>
    /// Перекодирует pdf-документ в pdf 1.5. Возвращает true, если перекодирование успешно выполнено, иначе - false
    /// </summary>
    /// <param name="fullFilePath"></param>
    /// <param name="resaveFullFilePath"></param>
    /// <returns></returns>
    bool TryResave(string fullFilePath, out string resaveFullFilePath);
}
