namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// What a client needs to open the list of an object: the functions to run first (from the
    /// object's OBJECT_INIT_METHOD) and the search filter of the list.
    /// </summary>
    public class StartDocInfoDto
    {
        public object InitMethod { get; set; }

        public bool UseFilter { get; set; }

        public string SearchFilter { get; set; }

        public string SearchMaket { get; set; }
    }
}
