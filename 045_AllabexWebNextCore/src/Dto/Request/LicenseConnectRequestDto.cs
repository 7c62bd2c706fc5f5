namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The licensed connect: the items of the complex chosen (a mask; -1 for the available ones) and whether to remember them.
    /// </summary>
    public class LicenseConnectRequestDto
    {
        public long mask { get; set; } = -1;

        public bool remember { get; set; }
    }
}
