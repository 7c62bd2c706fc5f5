using System;

namespace Allabex.WCF.UpdateService
{
    /// <summary>
    /// Аргументы события ошибки в менеджере кеша
    /// </summary>
    [Serializable]
    public class FileCacheManagerErrorEventArgs : EventArgs
    {
        #region Private Properties

        /// <summary>
        /// Set only through the public constructor, which accepts null as given; subscribers should
        /// check Error before using it.
        /// </summary>
        private Exception error;

        #endregion Private Properties

        #region Constructors

        /// <summary>
        /// Создает аргументы события без ошибки
        /// </summary>
        private FileCacheManagerErrorEventArgs()
        { }

        /// <summary>
        /// Создает аргументы события с указанной ошибкой
        /// </summary>
        /// <param name="error">Возникшая ошибка</param>
        public FileCacheManagerErrorEventArgs(Exception error)
        { this.Error = error; }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The error that raised the event
        /// </summary>
        public Exception Error
        {
            get { return error; }
            // The private setter makes the error fixed once the arguments are created, so no
            // handler can replace it for later subscribers.
            private set { error = value; }
        }

        #endregion Public Propeties

        #region Object Function Overrides

        /// <summary>
        /// Returns the string representation of the this object.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the this object.
        /// </returns>
        public override string ToString()
        {
            // Adds nothing beyond the base, so the result is only the type name and never includes
            // the error message; read Error to get the failure details.
            return base.ToString();
        }

        #endregion Object Function Overrides
    }
}
