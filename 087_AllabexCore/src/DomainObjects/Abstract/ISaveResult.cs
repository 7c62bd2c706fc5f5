namespace Allabex.Core.DomainObjects.Abstract
{
    /// <summary>
    /// Outcome of saving: the error id the save gave (0 when saved).
    /// </summary>
    public interface ISaveResult
    {
        int ErrorID { get; set; }
    }
}
