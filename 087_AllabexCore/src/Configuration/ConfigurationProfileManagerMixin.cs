namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Helpers of the settings profiles.
    /// </summary>
    public static class ConfigurationProfileManagerMixin
    {
        /// <summary>
        /// The profile name with each of <paramref name="invalidChars"/> replaced by '_', so it can
        /// name the profile's file.
        /// </summary>
        public static string FixProfileKey(string profileKey, char[] invalidChars)
        {
            foreach (var c in invalidChars)
                profileKey = profileKey.Replace(c, '_');
            return profileKey;
        }
    }
}
