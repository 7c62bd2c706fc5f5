using System;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.SMEV.Service2.Threading
{
    /// <summary>
    /// Потоко-безопасный класс обертка, для синхронизации доступа к значению 
    /// </summary>
    /// <typeparam name="T">Тип обертываемого значения</typeparam>
    [SuppressMessage("Design", "CA1000:Do not declare static members on generic types", Justification = "Использование неявных преобразований крайне удобно для решения задач конкуррентнного доступа")]
    public sealed class Synchronized<T>
    {
        /// <summary>
        /// Объект-лочер
        /// </summary>
        private readonly object _valueLock;

        /// <summary>
        /// Значение
        /// </summary>
        private T _value;

        /// <summary>
        /// Значение
        /// </summary>
        public T Value

        {
            get
            {
                // Reads and writes of _value are serialised, so a multi-field struct is never seen
                // half-written. When T is a reference type, changes inside the referenced object
                // are not guarded.
                lock (_valueLock)
                {
                    return _value;
                }
            }
            set
            {
                lock (_valueLock)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Создает новую потоко-безопасную обертку со значением по умолчанию и добавляет в нее заглушку для лочения (object)
        /// </summary>
        public Synchronized()
        {
            _valueLock = new();
            // The setter takes _valueLock, so the lock must be assigned first.
            Value = default;
        }

        /// <summary>
        /// Создает новую потоко-безопасную обертку для переданного значения и добавляет в нее заглушку для лочения (object)
        /// </summary>
        /// <param name="value">Обертываемое значение</param>
        public Synchronized(T value)
        {
            _valueLock = new();
            Value = value;
        }

        /// <summary>
        /// Создает новую потоко-безопасную обертку для переданного значения с указанным лочером
        /// </summary>
        /// <param name="value">Обертываемое значение</param>
        /// <param name="lock">Объект-лочер</param>
        public Synchronized(T value, object @lock)
        {
            if (@lock == null)
                throw new ArgumentNullException(nameof(@lock));

            // Passing one lock object to several wrappers makes all of them exclude each other.
            _valueLock = @lock;
            Value = value;
        }

        /// <summary>
        /// Неявное преобразование Synchronized к типу значения, вернет атомарный срез данный содержащихся в обертке
        /// </summary>
        /// <param name="value">Объект</param>
        public static implicit operator T(Synchronized<T> value)
        {
            // A null wrapper throws NullReferenceException here.
            return value.Value;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // A null value is printed as "NULL", matching WorkerContext.GetId.
            return Value == null ? "NULL" : Value.ToString();
        }
    }
}
