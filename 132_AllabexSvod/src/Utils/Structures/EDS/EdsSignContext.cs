namespace Allabex.Svod.Utils.Structures.EDS
{
    /// <summary>
    /// What to sign: the objects, and the protocol of what stops the signing (null: nothing).
    /// </summary>
    public class EdsSignContext
    {
        public List<IDataToSign> SigningObjects { get; set; } = new List<IDataToSign>();

        public string ErrorProtocol { get; set; }

        /// <summary>
        /// Data the presenter prepared for the signing.
        /// </summary>
        public Dictionary<string, object> Additional { get; } = new Dictionary<string, object>();
    }
}
