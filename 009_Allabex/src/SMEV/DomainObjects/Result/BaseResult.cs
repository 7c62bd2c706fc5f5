/*
 * Base for results that carry an optional exception. Initialize replaces Exception on every call
 * and sets it to null whenever the passed object is not an Exception. Derived results override
 * Initialize to pick out their own data first.
 */
using System;

namespace Allabex.Smev.DomainObjects.Result
{
    [System.Serializable]
    public class BaseResult
    {
        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        public BaseResult()
        {
            this.Exception = null;
        }

        public virtual void Initialize(object obj)
        {
            Exception = obj as Exception;
        }

        public BaseResult(object obj)
        {
            this.Exception = obj as Exception;
        }
        private System.Exception exception;

        /// <summary>
        /// Исключение
        /// </summary>
        public System.Exception Exception { get { return exception; } set { exception = value; } }
    }
}
