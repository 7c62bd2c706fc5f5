using Autofac.Features.OwnedInstances;

namespace Allabex.Core.Registrations
{
    /// <summary>
    /// <see cref="IOwned{T}"/> over an Autofac owned instance: disposing it ends the lifetime scope
    /// the value was resolved in.
    /// </summary>
    public class OwnedWrapper<T> : IOwned<T>
    {
        private readonly Owned<T> m_owned;

        public OwnedWrapper(Owned<T> owned)
        {
            m_owned = owned;
        }

        public T Value => m_owned.Value;

        public void Dispose()
        {
            m_owned.Dispose();
        }
    }
}
