using Allabex.Core.Data;
using Allabex.SMU.DomainObjects;
using Allabex.SMU.DomainObjects.Adapters.Edit.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.v3;

namespace Allabex.SMU.DomainModels.Models
{
    /// <summary>
    /// The model of the SMEV request sender (<see cref="AdapterAdapter"/>) on one data source.
    /// </summary>
    public class AdapterAdapterModel
    {
        public AdapterAdapterModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; }

        /// <summary>
        /// Signs and sends the SMEV message (arguments: mode, service, message) and gives the answer text.
        /// </summary>
        public ObjectResult<string> SendRequest(CommandArguments arguments)
        {
            return AdapterAdapter.Instanse.SendRequest(arguments);
        }

        /// <summary>
        /// The SMEV 3 settings (service and FTP addresses, FTP login) of the mode in the arguments.
        /// </summary>
        public ObjectResult<Smev3Nastr> GetSmev3Nastr(CommandArguments arguments)
        {
            return new ObjectResult<Smev3Nastr>(AdapterAdapter.Instanse.GetSmev3Nastr(arguments));
        }
    }
}
