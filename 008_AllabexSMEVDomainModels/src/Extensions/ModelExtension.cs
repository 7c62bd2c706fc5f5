using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainObjects.Extensions;

namespace Allabex.SMEV.DomainModels.Extensions
{
    /// <summary>
    /// Расширения для моделей
    /// </summary>
    public static class ModelExtension
    {
        /// <summary>
        /// Полчить данные запроса
        /// </summary>
        /// <param name="outcomeInfo">Модель исходящего сообщения</param>
        /// <returns>Данные</returns>
        public static DataSet GetData(this IBaseModel outcomeInfo)
        {
            // A null model returns null instead of throwing. The null-conditional covers only the
            // model, not its Outcome.
            return outcomeInfo?.Outcome.GetData();
        }
    }
}
