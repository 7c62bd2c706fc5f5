using System.Data;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// The objects' tree with the user's access to each, and the rights an object may be given.
    /// </summary>
    public class CustomUserAccessOutcomeDto
    {
        public DataSet treesData { get; set; }

        public AccessOptions options { get; set; }
    }
}
