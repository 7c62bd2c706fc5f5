/*
 * Sends a file from the current user's common storage folder as a download. The name is sanitized,
 * joined to the folder resolved from the session, checked for existence and returned as a binary
 * attachment; an empty name gives 400, a missing file 404, and any exception is logged and
 * answered with 400.
 */
using System;
using System.IO;
using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.GZ.Models.Utils;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Controllers;

public class GzFileController : BaseController
{
    public GzFileController(BaseControllerDeps deps) : base(deps)
    {
    }
    
    public IActionResult Download(string fileName)
    {
        try
        {
            // The emptiness check comes after sanitizing, so it judges the name that is actually
            // used in the path.
            fileName = Allabex.Core.WebNext.Models.Utils.UtilsFile.ReplaceInvalidCharacters(fileName);
            
            if (string.IsNullOrEmpty(fileName))
            {
                var resp= WebErrorHelper.CreateError(new ArgumentNullException(nameof(fileName), "Возникла ошибка! Отсутствует значение параметра!"));
                return BadRequest(resp);
            }
            
            var folder = GzPathProvider.UserCommon(UserSession);
            var realPath = Path.Combine(folder, fileName);
            
            if (!System.IO.File.Exists(realPath))
            {
                var resp = WebErrorHelper.CreateError(new SoftException("Отсутствует файл в хранилище"));
                return NotFound(resp);
            }

            var content = "application/octet-stream";

            // Passing fileName as the download name makes ASP.NET send it as an attachment under
            // that name.
            return PhysicalFile(realPath, content, fileName);
        }
        catch (Exception e)
        {
            // The full exception goes only to the log; the client receives a generic message.
            Logger.LogError(e, e.Message);
            var resp = WebErrorHelper.CreateError(new SoftException("Непредвиденная ошибка загрузки файла"));
            return BadRequest(resp);
        }
    
    }

}
