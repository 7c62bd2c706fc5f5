using Allabex.Core.DomainModels;
using Allabex.Core.Views.Events;
using Allabex.DbClient;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.Views.UI.SqlAdmin
{
    /// <summary>
    /// The choice of the server the SQL administration connects to: the current one or another
    /// (chosen from the servers used before), with the sign-in to it.
    /// </summary>
    public interface ISelectServerView
    {
        event ViewEH CallHandler;

        ViewContext ViewContext { get; set; }

        bool IsInitialized { get; set; }

        IOutcomeInfo OutcomeInfo { get; set; }

        void Configure();

        void Draw();

        /// <summary>
        /// Asks for the server of <paramref name="connection"/> (<paramref name="useLocal"/>: the
        /// current one); false when the user cancels. Another server chosen is written into
        /// <paramref name="connection"/> and kept among the servers used.
        /// </summary>
        bool Open(ConnectionSettings connection, ref bool useLocal);
    }
}
