using Allabex.Core.Addins;

namespace Allabex.Meta.Mono2.Addin.Extensions
{
    /// <summary>
    /// The business-period module of a Meta add-in: a start-up extension that a product's add-in
    /// derives its own from (marked as its extension), with the start-up steps of
    /// <see cref="StartupExtension"/>.
    /// </summary>
    public class MetaBusinessPeriodExtension : StartupExtension
    {
        public MetaBusinessPeriodExtension()
            : base()
        {
        }
    }
}
