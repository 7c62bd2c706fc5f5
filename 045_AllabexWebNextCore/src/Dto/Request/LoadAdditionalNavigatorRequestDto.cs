namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The extra data source (its id) whose navigator is loaded.
    /// </summary>
    public class LoadAdditionalNavigatorRequestDto
    {
        public int id { get; set; }
    }
}
