using Allabex.Images.FileLoader;

namespace Allabex.SMU.DomainObjects.Images
{
    /// <summary>
    /// Результат запроса на формирование документа
    /// </summary>
    public class GetImagesLoaderResult
    {
        /// <summary>
        /// Загрузчик файлов
        /// </summary>
        public IFileLoader FileLoader { get; set; }
        /// <summary>
        /// Ошибка при формировании документа
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Есть ли ошибка
        /// </summary>
        public bool HasError { get { return !string.IsNullOrEmpty(Error); } }
    }
}
