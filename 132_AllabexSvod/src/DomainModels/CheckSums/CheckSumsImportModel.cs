using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.CheckSums
{
    /// <summary>
    /// The model of the import of control-sum rules from files.
    /// </summary>
    public class CheckSumsImportModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Reads the file of rules (arguments[0]: its name) and shows what it holds; the format of the exchange files is shown in no file.</summary>
        public bool Analyze(Allabex.Core.Multithreading.IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new System.NotSupportedException("The format of the exchange files of control-sum rules is not known.");
        }

        /// <summary>Writes the rules of the file analysed; the format of the exchange files is shown in no file.</summary>
        public bool Import(Allabex.Core.Multithreading.IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            throw new System.NotSupportedException("The format of the exchange files of control-sum rules is not known.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
