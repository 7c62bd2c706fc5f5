namespace Allabex.Svod.Utils.Structures.EDS
{
    /// <summary>
    /// An object to sign; its Sign is "sign" once it is signed.
    /// </summary>
    public interface IDataToSign
    {
        string Sign { get; set; }
    }
}
