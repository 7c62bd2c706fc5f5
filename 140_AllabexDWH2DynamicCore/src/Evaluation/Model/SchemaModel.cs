using System.Collections.Generic;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Model
{
    /// <summary>
    /// The client model of a schema: the schema and the arguments (attributes) its expressions use.
    /// </summary>
    public class SchemaModel : IEvalTree
    {
        public SchemaModel(ClientSchema schema, IEnumerable<IEvalArgument> arguments)
        {
            Schema = schema;
            Arguments = arguments.ToList();
        }

        public ClientSchema Schema { get; }

        public List<IEvalArgument> Arguments { get; }

        public IEvalArgument FindArgument(string key)
        {
            return Arguments.FirstOrDefault(x => x.Key == key);
        }
    }
}
