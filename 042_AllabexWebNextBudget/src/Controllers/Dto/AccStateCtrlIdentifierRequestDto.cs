using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Identifier and control parameters for checking a balance. Dates and grouping data arrive as
    /// strings.
    /// </summary>
    public class AccStateCtrlIdentifierRequestDto
    {
        /// <summary>
        /// Идентификатор ввода остатка
        /// </summary>
        public AccStateMoveCtrlIdentifier identifier { get; set; }
        /// <summary>
        /// Ссылка БС
        /// </summary>
        public int nLink { get; set; }
        /// <summary>
        /// Ссылка документа
        /// </summary>
        public int nDocLink { get  ; set ;  }
        /// <summary>
        /// Ссылка Точки группы
        /// </summary>
        public int nObject { get; set; }
        /// <summary>
        /// Дата контроля
        /// </summary>
        public string dDate { get; set; }
        /// <summary>
        /// Поле для контроля 
        /// </summary>
        public string cField { get; set; }
        /// <summary>
        /// Набор группировочных переменных
        /// </summary>
        public string cGrpVars { get; set; }
        /// <summary>
        /// Набор значений группировочных переменных
        /// </summary>
        public string cGrpVals { get; set; }
    }
}
