/*
 * Holds a database procedure's name and its text, keeping the text only in the form returned by
 * CryptoManager.Protect; GetProcedureText turns it back with Unprotect.
 */
using Allabex.Core.Data;
using Allabex.Security.Crypto;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Allabex.SMEV.DomainObjects.Adapters
{
        /// <summary>
        /// Процедура в Бд
        /// </summary>
        [Serializable]
        public class SqlProcedureText
        {
            /// <summary>
            /// Имя
            /// </summary>
            public string ProcedureName { get; set; }

            /// <summary>
            /// Contains the protected form, so assigning it directly skips protection and reading
            /// it does not give the plain text.
            /// </summary>
            public string ProcedureText { get; set; }


            public SqlProcedureText()
            {
            }

            public SqlProcedureText(string procedureName, string procedureText)
            {
                // Empty or whitespace-only values are rejected as well as null, each with
                // ArgumentNullException.
                if (string.IsNullOrWhiteSpace(procedureName)) throw new ArgumentNullException("procedureName");
                if (string.IsNullOrWhiteSpace(procedureText)) throw new ArgumentNullException("procedureText");
                ProcedureName = procedureName;
                SetProcedureText(procedureText);
            }
            public void SetProcedureText(string procedureText)
            {
                ProcedureText = CryptoManager.Protect(procedureText);
            }
            public string GetProcedureText()
            {
                return CryptoManager.Unprotect(ProcedureText);
            }

            public override string ToString()
            {
                // Only the name is shown; the procedure text is left out.
                return "ProcedureName: " + ProcedureName;
            }
        }
}
