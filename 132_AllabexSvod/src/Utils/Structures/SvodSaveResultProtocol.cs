namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// The full protocol of a save, as HTML.
    /// </summary>
    public class SvodSaveResultProtocol
    {
        public string Protocol { get; set; }
    }
}
