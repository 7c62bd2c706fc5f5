namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that carries a condition to check, Base64-encoded UTF-8 text.
    /// </summary>
    public class ConditionRequestDto
    {
        public string condition { get; set; }
    }
}
