/*
 * Delegate that builds a Smev3Transport from given connection settings.
 */
using Allabex.DbClient;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    public delegate Smev3Transport GetSmev3Transport(ConnectionSettings connectionSettings);
}
