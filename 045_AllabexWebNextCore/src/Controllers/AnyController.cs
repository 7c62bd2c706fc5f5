/*
 * Serves two small requests: a snapshot of version and connection details from the current
 * session, and the evaluation of a condition expression against a document model. CheckConditionEx
 * expects the condition as Base64-encoded UTF-8 text, decodes it and hands it to the logical
 * analyzer.
 */
using System;
using System.Collections.Concurrent;
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainModels.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.WorkingMachine;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Controllers;
public class AnyController : BaseController
{
    private readonly ModelProvider<DocumentModel> m_documentModelProvider;
    private readonly LogicalAnalyzer              m_logicalAnalyzer;

    public AnyController(ILoggerFactory         loggerFactory,
                              IUserSessionAccessor userSessionAccessor,
                              ModelProvider<DocumentModel> documentModelProvider,
                              LogicalAnalyzer logicalAnalyzer) : base(loggerFactory, userSessionAccessor)
    {
        m_documentModelProvider = documentModelProvider;
        m_logicalAnalyzer = logicalAnalyzer;
    }

    public object GetInfoWB()
    {
        var userSession = UserSession;
        // An anonymous object is returned, so the property names written here are the serialized
        // response shape.
        return new
        {
            ApplicationVersion = ApplicationContext.Current.FileVersion,
            BaseVersion = userSession.DBVersion,
            Database = userSession.DataBase,
            SqlServer = userSession.SqlServer,
            User = userSession.ProjectClass.Name
        };
    }

    public ActionResult<int> CheckConditionEx([FromBody] ConditionRequestDto request)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }

        var condition = request.condition;
        if (condition != null)
        {
            // Decoding happens outside the try below, so malformed Base64 throws a FormatException
            // to the caller instead of yielding 1.
            condition = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(condition));
        }
            // call the backend service request
        var model = m_documentModelProvider.ResolveModel(DataSource, null, null, default);
        try
        {
            // An empty or missing condition counts as satisfied and returns 1. Otherwise the
            // analyzer's integer result is returned unchanged.
            return Utils.IsStringEmpty(condition) ? 1 : m_logicalAnalyzer.ParseConditionEx(condition, model);
        }
        catch (Exception)
        {
            // Any analyzer exception also yields 1, the same value an empty condition gives.
            return 1;
        }
    }

}
