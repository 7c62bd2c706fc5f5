namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// What a client needs to open the form of a record: the method run when the form opens.
    /// </summary>
    public class StarEditDocDto
    {
        public string ObjectInitEditMethod { get; set; }
    }
}
