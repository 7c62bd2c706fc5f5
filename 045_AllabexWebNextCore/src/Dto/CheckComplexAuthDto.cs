namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Whether the client skips the choice of the complex's items at sign-in, with the chosen mask and whether it is remembered.
    /// </summary>
    public class CheckComplexAuthDto
    {
        public bool Skip { get; set; }

        public long Mask { get; set; }

        public bool Remember { get; set; }
    }
}
