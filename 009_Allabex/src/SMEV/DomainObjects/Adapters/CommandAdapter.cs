using Allabex.SMEV.Utils;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    /// <summary> Функционал адаптера для комманд которые не возвращают сообщение. </summary>
    /// <typeparam name="T">The type of the T.</typeparam>
    public abstract class CommandAdapter<T> where T : class, new()
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        /// <exception cref="SingletonException"></exception>
        public static T Instanse => Singleton.GetInstanse<T>();
    }
}
