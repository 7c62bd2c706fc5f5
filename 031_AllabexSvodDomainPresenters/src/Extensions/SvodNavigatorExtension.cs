/*
 * Marks an empty NavigatorExtension subclass as a Mono.Addins extension.
 */
using Mono.Addins;
using Allabex.Core.DomainControllers.Extensions;

namespace Allabex.Svod.DomainPresenters.Extensions
{
    [Extension]
    public class SvodNavigatorExtension : NavigatorExtension
    {

    }
}
