/*
 * Base response type holding only a TemplateManagerOutcome; DeleteTemplateDto and
 * TemplateShablonDto derive from it, so both expose the same Outcome property.
 */
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using System.Text;using System.Collections.Generic;using System;using System.Linq;using System.Threading.Tasks;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{

    // ответ статуса операции действия с шаблонами
    public class DataTemplateDto
    {
        /// <summary>
        /// Nothing here gives this a default, so it holds whatever the code building the response
        /// assigns.
        /// </summary>
        public TemplateManagerOutcome Outcome { get; set; }
    }

}
