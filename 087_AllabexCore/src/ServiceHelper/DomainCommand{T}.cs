using Allabex.Core.Data;

namespace Allabex.Core.ServiceHelper
{
    /// <summary>
    /// An operation of a domain object (a helper of the domain objects assembly) that the
    /// <see cref="DomainProxy{T}"/> runs with the command's arguments.
    /// </summary>
    public delegate T DomainCommand<T>(CommandArguments arguments);
}
