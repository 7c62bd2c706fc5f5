namespace Allabex.Svod.Utils
{
    /// <summary>The columns of a row of a universal dictionary.</summary>
    public static class UniDictItemConstants
    {
        public const string CODE_FIELD = "CODE";
    }
}
