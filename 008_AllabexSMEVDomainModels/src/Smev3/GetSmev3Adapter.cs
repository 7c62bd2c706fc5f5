using Allabex.SMEV.DomainModels.Smev3.Adapter;

namespace Allabex.SMEV.DomainModels.Smev3
{
    /// <summary>
    /// Получить Адаптер СМЭВ-3
    /// </summary>
    /// <param name="objCode">Код объекта</param>
    /// <returns>Адаптер СМЭВ-3</returns>
    public delegate ISmev3Adapter GetSmev3Adapter(string objCode);
}
