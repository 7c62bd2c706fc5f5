using System.Data;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract
{
    /// <summary>
    /// What to save through a stored procedure: the procedure, its integer and string arguments and
    /// the data it saves (handed to the procedure as the XML of the data set, argument xData).
    /// </summary>
    public class SaveDataIdentifier2 : LoadDataIdentifier
    {
        public DataSet SaveData { get; set; }
    }
}
