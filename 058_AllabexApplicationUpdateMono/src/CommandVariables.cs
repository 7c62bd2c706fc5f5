/*
 * Holds a placeholder token for the archive profile path in command text.
 */
namespace Allabex.ApplicationUpdate.Mono
{
   public class CommandVariables
   {
      public const string ARCHIVE_PROFILE_PATH = "<ARCHIVE_PROFILE_PATH>";
   }
}
