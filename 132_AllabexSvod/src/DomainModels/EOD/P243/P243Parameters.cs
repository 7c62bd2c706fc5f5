using System.Data;

namespace Allabex.Svod.DomainModels.EOD.P243
{
    /// <summary>
    /// A step of the exchange of a saved form with the data of order 243n: its result (0: go on), its protocol and the data fetched.
    /// </summary>
    public class P243Parameters
    {
        public int Result { get; set; }

        public string Protocol { get; set; }

        public DataTable Data { get; set; }
    }
}
