using System.Collections.Generic;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Print request for a document. objCode and docCode name the object and the document. vars
    /// carries the document's input parameters as integers.
    /// </summary>
    public class AutomatPrintRequestDto
    {
        #region Properties

        /// <summary>
        /// Имя объекта.
        /// </summary>
        public string objCode { get; set; }
        /// <summary>
        /// Имя документа.
        /// </summary>
        public string docCode { get; set; }
        /// <summary>
        /// Входные параметры документа.
        /// </summary>
        public List<int> vars { get; set; }

        #endregion
    }
}
