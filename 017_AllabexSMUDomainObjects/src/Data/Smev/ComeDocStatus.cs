namespace Allabex.SMU.DomainObjects.Data.Smev
{
    /// <summary>
    /// Статус документа, в рамках обработки запроса (no file names its values; only the default one exists)
    /// </summary>
    public enum ComeDocStatus
    {
    }
}
