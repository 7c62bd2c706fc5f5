using System.Data;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract
{
    /// <summary>
    /// What the synchronous <c>SaveDataModel.SaveData</c> saves through a stored procedure: the
    /// procedure, its integer and string arguments and the data it saves (handed to the procedure as
    /// the XML of the data set, argument xData).
    /// </summary>
    public class SaveDataIdentifier : LoadDataIdentifier
    {
        public DataSet SaveData { get; set; }
    }
}
