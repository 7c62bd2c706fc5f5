namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Режим отображения ответа
    /// </summary>
    public enum ShowResponseMode
    {
        /// <summary>
        /// Все ответы
        /// </summary>
        ShowResponse=1,

        /// <summary>
        /// Протокол ответов
        /// </summary>
        ShowResponsesProtocol=2
    }
}
