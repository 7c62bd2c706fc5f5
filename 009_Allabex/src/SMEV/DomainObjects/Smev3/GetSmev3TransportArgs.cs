/*
 * Defines a callback signature that produces an Smev3Transport from CommandArguments.
 */
using Allabex.Core.Data;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    public delegate Smev3Transport GetSmev3TransportArgs(CommandArguments arguments);
}
