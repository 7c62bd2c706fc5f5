using System;

namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    /// <summary>
    /// Аргументы события выполнения скрипта
    /// </summary>
    [Serializable]
    public class ScriptExecuteEventArgs : EventArgs
    {
        #region Private members

        private SqlScript _script;

        #endregion

        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ScriptExecuteEventArgs"/>.
        /// </summary>
        public ScriptExecuteEventArgs()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ScriptExecuteEventArgs"/>.
        /// </summary>
        /// <param name="script">Скрипт.</param>
        public ScriptExecuteEventArgs(SqlScript script)
        {
            // The same SqlScript instance is passed to both events, so ScriptExecuted handlers see
            // the Executed value set during the run.
            this.Script = script;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Скрипт.
        /// </summary>
        public SqlScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        #endregion
    }
}
