namespace Allabex.Core.Views
{
    /// <summary>
    /// The texts the views show, in the language of the user. The parts hold their texts in one language
    /// and no table of translations is shown in any part, so a text is shown as it is written.
    /// </summary>
    public static class Localizer
    {
        /// <summary>The message <paramref name="text"/> as the user is shown it.</summary>
        public static string Message(string text)
        {
            return text;
        }
    }
}
