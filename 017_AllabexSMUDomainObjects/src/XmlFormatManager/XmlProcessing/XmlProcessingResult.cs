namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing
{
    /// <summary>
    /// Результат обработки формата.
    /// </summary>
    public enum XmlProcessingResult
    {
        /// <summary>
        /// обработка прошла успешно.
        /// </summary>
        Successful,

        /// <summary>
        /// обработка не прошла, нужна обработка дочерних форматов.
        /// </summary>
        ProcessingChildElements,

        /// <summary>
        /// обработка не прошла, дочерний формат не найден и его нужно зарегистрировать.
        /// </summary>
        FormatNotFound,

        /// <summary>
        /// Обработка не прошла произошла ошибка.
        /// </summary>
        Fail,
    }
}
