namespace Allabex.SMEV.DomainModels.Smev3
{
    /// <summary>
    /// Вариант отображения ответа сервиса СМЭВ 3
    /// </summary>
    public enum Smev3ShowResponseType
    {
        /// <summary>
        /// Нет ответа
        /// </summary>
        None=0,
        /// <summary>
        /// Протокол(картинка)
        /// </summary>
        HtmlProtocol,
        /// <summary>
        /// Путь к ответу
        /// </summary>
        ResponsePath,
        /// <summary>
        /// Аррархированный файл с ответом
        /// </summary>
        ResponseArchFile
    }
}
