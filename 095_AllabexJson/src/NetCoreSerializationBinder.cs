using System;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace Allabex.Json
{
    /// <summary>
    /// Resolves the type names written into JSON by either runtime: a name written by .NET Framework
    /// (its types in mscorlib) is found in the running runtime's core library, and a type whose
    /// assembly is not found by name is looked up among the assemblies loaded into the process.
    /// </summary>
    public class NetCoreSerializationBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            try
            {
                return base.BindToType(assemblyName, typeName);
            }
            catch (Newtonsoft.Json.JsonSerializationException)
            {
                var type = Type.GetType(typeName.Replace("mscorlib", typeof(object).Assembly.GetName().Name));
                if (type != null)
                    return type;

                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(typeName))
                    .FirstOrDefault(found => found != null);
                if (type == null)
                    throw;
                return type;
            }
        }
    }
}
