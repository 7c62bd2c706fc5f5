/*
 * Delete-operation response that adds a free-text LogMessage to the inherited Outcome, so a caller
 * receives a status and a message in one object.
 */
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports;using Allabex.WebNext.Core;using System.Text;using System.Collections.Generic;using System;using System.Linq;using System.Threading.Tasks;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{

    public  class DeleteTemplateDto : DataTemplateDto
    {
        public string LogMessage { get; set;}
    }
}
