using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the attributes (entity DICTIONARY_ATTRIBUTE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_ATTRIBUTE")]
    public class AttributesDictionaryModel : BaseDictionaryModel
    {
        public AttributesDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The rows of the universal dictionaries read for the screen, by their links (UniDictModel.LoadDictionary keeps them here).</summary>
        public System.Collections.Generic.Dictionary<int, System.Data.DataTable> Dictionaries { get; } = new System.Collections.Generic.Dictionary<int, System.Data.DataTable>();

        /// <summary>Sets up the row <paramref name="row"/> of an attribute for its type of data (TYPE_DATA) once its source is picked.</summary>
        public void TuneAttributeRow(System.Data.DataRow row)
        {
            throw new System.NotSupportedException("How the row of an attribute is set up for its type of data is shown in no part.");
        }
    }
}
