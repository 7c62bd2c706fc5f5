/*
 * Remembers users who logged in on this computer, latest first, one entry per name.
 */
namespace Allabex.Core.DomainObjects.LocalItems
{
    public class LocalUsers : LocalItems<LocalUser>
    {
    }
}
