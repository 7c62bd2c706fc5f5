using Allabex.Core.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Фабрика редактирования исходящего сообщения
    /// </summary>
    /// <param name="dataSource">Источник данных</param>
    /// <param name="objCode">Код объекта</param>
    /// <returns>Редактирование исходящего сообщения</returns>
    public delegate GetEditOutcome GetEditOutcomeFactory(DataSource dataSource, string objCode);
}
