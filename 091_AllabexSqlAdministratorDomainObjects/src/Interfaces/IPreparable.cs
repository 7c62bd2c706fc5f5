namespace Allabex.SqlAdministrator.DomainObjects.Interfaces
{
    /// <summary>
    /// A navigator node that reads its data from the server before it is shown.
    /// </summary>
    public interface IPreparable
    {
        void PrepareData(string connectionString);
    }
}
