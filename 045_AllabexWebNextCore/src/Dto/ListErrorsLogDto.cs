/*
 * Holds ErrorLogDto entries in a list that starts empty rather than null.
 */
using System.Collections.Generic;
using Allabex.Webservice.Lib.Services;

namespace Allabex.WebNext.Core.Dto
{
    public class ListErrorsLogDto
    {
        public List<ErrorLogDto> errorsLog = new List<ErrorLogDto>();
    }
}
