namespace Allabex.Smeta.Utils
{
    /// <summary>
    /// The task state of the current Smeta session: whether all records are shown and the user's department.
    /// </summary>
    public static class SmetaTask
    {
        public static bool ShowAll { get; set; }

        public static int? CurrentDepLink { get; set; }
    }
}
