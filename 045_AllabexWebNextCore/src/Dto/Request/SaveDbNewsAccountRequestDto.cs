namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The database account of the sign-in page's news.
    /// </summary>
    public class SaveDbNewsAccountRequestDto
    {
        public string login { get; set; }

        public string password { get; set; }
    }
}
